-- The part of the pubs database that Component1 reads, with sample rows.
CREATE TABLE publishers (
    pub_id   char(4) PRIMARY KEY,
    pub_name varchar(40)
);

CREATE TABLE titles (
    title_id varchar(6) PRIMARY KEY,
    title    varchar(80) NOT NULL,
    pub_id   char(4) REFERENCES publishers,
    price    numeric
);

INSERT INTO publishers (pub_id, pub_name) VALUES
    ('0736', '桜川書房'),
    ('0877', '青空出版'),
    ('1389', '星野書店');

INSERT INTO titles (title_id, title, pub_id, price) VALUES
    ('BU1032', 'はじめてのデータベース', '0736', 2980.00),
    ('BU1111', '表計算の基本', '0736', 1800.00),
    ('PC8888', 'ネットワーク入門', '0736', NULL),
    ('PS2091', '心理学への招待', '0877', 2400.50);
