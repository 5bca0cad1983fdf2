/// <summary>The non-processed attendance data page's business class; the page creates it and calls nothing on it.</summary>
public class NonProcessed
{
}
