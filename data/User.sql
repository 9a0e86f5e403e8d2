-- The new-game save that MyDbpass_User copies into an empty save folder.
-- Info holds the single numbers; each int array has (ID, value) rows; each array or list of string rows
-- (Storage, Stuff, Onuse, ...) has one (ID, col, value) row per cell, and a row that is null has no cells.
CREATE TABLE Info (name TEXT PRIMARY KEY, value INTEGER);
CREATE TABLE Mission (ID INTEGER PRIMARY KEY, value INTEGER);
CREATE TABLE Material (ID INTEGER PRIMARY KEY, value INTEGER);
CREATE TABLE CraftAvailable (ID INTEGER PRIMARY KEY, value INTEGER);
CREATE TABLE advchoice (ID INTEGER PRIMARY KEY, value INTEGER);
CREATE TABLE bossskills (ID INTEGER PRIMARY KEY, value INTEGER);
CREATE TABLE Storage (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));
CREATE TABLE Stuff (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));
CREATE TABLE Onuse (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));
CREATE TABLE ShopItem (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));
CREATE TABLE Advanture (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));
CREATE TABLE EnemyAvailable (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));
CREATE TABLE StuffEnemy (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));
CREATE TABLE StuffSkill (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));
CREATE TABLE CraftGearCodeAvailable (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));
CREATE TABLE CraftList (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));
CREATE TABLE Temp (ID INTEGER, col INTEGER, value TEXT, PRIMARY KEY (ID, col));

-- No money yet: the opening event runs and mission 0 pays the start money. Storage is built in the tutorial;
-- two items can wait in the craft queue (rows 0 and 1).
INSERT INTO Info (name, value) VALUES
('money', 0), ('tutorial', 0), ('PetID', 0), ('BossID', 0), ('decorationlock', 0), ('storage', 0), ('craftnumber', 1);

-- Mission 0 (the opening) is still to come, missions 1 and 3 are open.
INSERT INTO Mission (ID, value) VALUES (0, 0), (1, 1), (3, 1);

-- Materials to start with: enough for the first recipes, enchanting and one station upgrade.
INSERT INTO Material (ID, value) VALUES
(726, 2), (737, 1), (749, 10), (750, 8), (752, 6), (753, 6), (754, 14), (755, 4), (757, 12), (759, 8),
(761, 4), (771, 6), (772, 4), (774, 2), (775, 2), (776, 2), (777, 2), (778, 2), (779, 2), (780, 2),
(781, 2), (782, 4);

-- Starting recipes and the bands each station shows as tabs (band = AF.GearCode index; columns are
-- furnace, forge, handwork, magic). The magic table enchants stored gear of bands 3-10.
INSERT INTO CraftAvailable (ID, value) VALUES
(301, 1), (302, 1), (351, 1), (401, 1), (402, 1), (451, 1), (452, 1), (501, 1), (502, 1), (504, 1),
(551, 1), (601, 1), (726, 1), (771, 1), (772, 1), (774, 1), (775, 1);
INSERT INTO CraftGearCodeAvailable (ID, col, value) VALUES
(3, 0, '0'), (3, 1, '1'), (3, 2, '0'), (3, 3, '1'),
(4, 0, '0'), (4, 1, '1'), (4, 2, '0'), (4, 3, '1'),
(5, 0, '0'), (5, 1, '0'), (5, 2, '1'), (5, 3, '1'),
(6, 0, '0'), (6, 1, '0'), (6, 2, '1'), (6, 3, '1'),
(7, 0, '0'), (7, 1, '1'), (7, 2, '1'), (7, 3, '1'),
(8, 0, '0'), (8, 1, '0'), (8, 2, '1'), (8, 3, '1'),
(9, 0, '0'), (9, 1, '0'), (9, 2, '1'), (9, 3, '1'),
(10, 0, '0'), (10, 1, '0'), (10, 2, '0'), (10, 3, '1'),
(11, 0, '1'), (11, 1, '0'), (11, 2, '1'), (11, 3, '0');

-- Level 0 chosen everywhere; no owner skill bought yet.
INSERT INTO advchoice (ID, value) VALUES (0, 0), (1, 0), (2, 0), (3, 0), (4, 0), (5, 0), (6, 0), (7, 0);
INSERT INTO bossskills (ID, value) VALUES (0, -1), (1, -1), (2, -1), (3, -1), (4, -1), (5, -1), (6, -1);

-- The owner (staff 0) and Gwen (staff 2), as MainControl.PutNewStuffIntoGame builds a row from the stuff
-- table: name, HP, attributes 1-5 at cols 3, 5, 7, 9, 11 with their EXP (0) around them, the five skill
-- slots (999 = empty) and the number of open slots.
INSERT INTO Stuff (ID, col, value) VALUES
(0, 0, 'Alex'), (0, 1, '40'), (0, 2, '0'), (0, 3, '4'), (0, 4, '0'), (0, 5, '7'), (0, 6, '0'), (0, 7, '10'),
(0, 8, '0'), (0, 9, '6'), (0, 10, '0'), (0, 11, '9'), (0, 12, '0'), (0, 13, '999'), (0, 14, '999'), (0, 15, '999'),
(0, 16, '999'), (0, 17, '999'), (0, 18, '2'),
(2, 0, 'Gwen'), (2, 1, '48'), (2, 2, '0'), (2, 3, '7'), (2, 4, '0'), (2, 5, '10'), (2, 6, '0'), (2, 7, '6'),
(2, 8, '0'), (2, 9, '9'), (2, 10, '0'), (2, 11, '5'), (2, 12, '0'), (2, 13, '999'), (2, 14, '999'), (2, 15, '999'),
(2, 16, '999'), (2, 17, '999'), (2, 18, '2');

-- Gwen already knows Heal (101) and Tough Body (270): one value per staff id, 999 = mastered.
WITH RECURSIVE s(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM s WHERE i < 57)
INSERT INTO StuffSkill (ID, col, value)
SELECT k.id, s.i, CASE WHEN s.i = 2 THEN '999' ELSE '0' END FROM s, (SELECT 101 AS id UNION ALL SELECT 270) AS k;

-- The first expedition (Green Meadow, level 0) is open: runs, 14 finds, 5 enemy and 2 boss counts.
WITH RECURSIVE c(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM c WHERE i < 21)
INSERT INTO Advanture (ID, col, value) SELECT 0, i, '0' FROM c;

-- The craft queues: rows 0-9 per station column (ItemCode * 4 + ItemID), row 10 the auto targets,
-- [10][12] the auto-craft switch.
WITH RECURSIVE r(i) AS (SELECT 0 UNION ALL SELECT i + 1 FROM r WHERE i < 10),
c(j) AS (SELECT 0 UNION ALL SELECT j + 1 FROM c WHERE j < 19)
INSERT INTO CraftList (ID, col, value) SELECT i, j, '0' FROM r, c;
