#!/usr/bin/env bash
# Installs MariaDB from Debian's packages when it is missing, starts it when it is not running,
# and creates the user fenmebex (password fenmebex) with the databases fenmebex and fenmebex_test;
# the user may also create the fenmebex_migration scratch database of the tests.
set -e
if [ ! -x /usr/sbin/mariadbd ]; then
    apt-get update
    DEBIAN_FRONTEND=noninteractive apt-get install -y mariadb-server
fi
if ! mariadb-admin ping >/dev/null 2>&1; then
    /etc/init.d/mariadb start >/dev/null
fi
mariadb <<'SQL'
CREATE DATABASE IF NOT EXISTS fenmebex;
CREATE DATABASE IF NOT EXISTS fenmebex_test;
CREATE USER IF NOT EXISTS 'fenmebex'@'localhost' IDENTIFIED BY 'fenmebex';
CREATE USER IF NOT EXISTS 'fenmebex'@'127.0.0.1' IDENTIFIED BY 'fenmebex';
GRANT ALL ON `fenmebex%`.* TO 'fenmebex'@'localhost';
GRANT ALL ON `fenmebex%`.* TO 'fenmebex'@'127.0.0.1';
SQL
