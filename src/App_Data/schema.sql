CREATE TABLE eventprices (eventname nvarchar PRIMARY KEY, price int NOT NULL);
CREATE TABLE foodprices (eventfood nvarchar PRIMARY KEY, price int NOT NULL);
CREATE TABLE themeprices (theme nvarchar PRIMARY KEY, price int NOT NULL);
CREATE TABLE logins (username nvarchar PRIMARY KEY, password nvarchar, email nvarchar, contact int NOT NULL);
CREATE TABLE orders (eventdate datetime NOT NULL, eventname nvarchar NOT NULL, eventfood nvarchar NOT NULL,
  people int NOT NULL, theme nvarchar NOT NULL, username nvarchar NOT NULL);
INSERT INTO eventprices VALUES ('Wedding', 5000), ('Birthday', 1500), ('Conference', 3000);
INSERT INTO foodprices VALUES ('Vegetarian', 20), ('Non-Vegetarian', 30), ('Buffet', 25);
INSERT INTO themeprices VALUES ('Classic', 1000), ('Floral', 1500), ('Beach', 2000);
-- admin's password is admin, kept as HomeController.Hash stores it
INSERT INTO logins VALUES ('admin', 'Wna2sYCnwajAL71+F9+pqQ==:vRlXvma79JJRPXuLIIflYG3QsjZtSrvk2hJ5bHL06Ko=', 'admin@site.example', 0);
