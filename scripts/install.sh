#!/bin/bash
# Installs what the site needs on Debian 12: Mono's ASP.NET host, nginx, MariaDB.
set -e
export DEBIAN_FRONTEND=noninteractive
apt-get update
apt-get install -y --no-install-recommends mono-complete mono-fastcgi-server4 nginx-light mariadb-server fonts-dejavu-core curl
