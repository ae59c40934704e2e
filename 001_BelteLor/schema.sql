-- Shop database of the BelteLor app: the plainest schema that every query in src/ runs on.
-- Column names are read as dictionary keys, so their case matters.
CREATE DATABASE IF NOT EXISTS lg;
USE lg;

CREATE TABLE IF NOT EXISTS orders (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    customer LONGTEXT NOT NULL,
    cart LONGTEXT NOT NULL,
    payment LONGTEXT NOT NULL,
    status INT NOT NULL DEFAULT 0,
    created DATETIME NOT NULL DEFAULT CURRENT_TIMESTAMP,
    queued DATETIME NULL,
    mailSend DATETIME NULL,
    labelPrint DATETIME NULL
);

CREATE TABLE IF NOT EXISTS customerworks (
    idcustomerworks INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    url VARCHAR(255) NULL,
    name VARCHAR(255) NULL,
    text_de TEXT NULL,
    text_en TEXT NULL
);

CREATE TABLE IF NOT EXISTS article_specialOffers (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    articlenumber VARCHAR(5) NOT NULL UNIQUE,
    name_de VARCHAR(255) NULL,
    name_en VARCHAR(255) NULL,
    price DOUBLE NULL,
    image VARCHAR(255) NULL
);

CREATE TABLE IF NOT EXISTS waregroup (
    waregroup_id INT NOT NULL PRIMARY KEY,
    header VARCHAR(255) NULL,
    header_en VARCHAR(255) NULL
);

CREATE TABLE IF NOT EXISTS units (
    unit_id INT NOT NULL PRIMARY KEY,
    name VARCHAR(64) NULL,
    name_en VARCHAR(64) NULL
);

CREATE TABLE IF NOT EXISTS colors (
    color_id INT NOT NULL PRIMARY KEY,
    name VARCHAR(64) NULL,
    name_en VARCHAR(64) NULL
);

CREATE TABLE IF NOT EXISTS article (
    articlenumber VARCHAR(5) NOT NULL PRIMARY KEY,
    size VARCHAR(16) NULL,
    price DOUBLE NULL,
    waregroup_id INT NOT NULL,
    unit_id INT NOT NULL,
    color_id INT NOT NULL
);

CREATE TABLE IF NOT EXISTS cart_sessions (
    idcartsession INT NOT NULL PRIMARY KEY,
    session VARCHAR(64) NULL,
    customer LONGTEXT NULL,
    payment LONGTEXT NULL,
    processed DATETIME NULL,
    finished DATETIME NULL
);

CREATE TABLE IF NOT EXISTS cart (
    session VARCHAR(64) NOT NULL,
    article VARCHAR(5) NOT NULL,
    amount INT NOT NULL
);
