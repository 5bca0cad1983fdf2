/// <summary>Discrepancy entries; the manual time entry page creates it and calls nothing on it.</summary>
public partial class DiscrepancyEventData
{
}
