-- The shop menu: rows 0-4 the work stations, 5 a storage chest, 6 a bigger chest (price x level), 7 the sold-out label.
CREATE TABLE Shop_item_purchase (
  ID INTEGER PRIMARY KEY,
  name_en TEXT,
  name_cn TEXT DEFAULT '',
  name_tw TEXT DEFAULT '',
  name_jp TEXT DEFAULT '',
  detail_en TEXT,
  detail_cn TEXT DEFAULT '',
  detail_tw TEXT DEFAULT '',
  detail_jp TEXT DEFAULT '',
  price INTEGER);
INSERT INTO Shop_item_purchase (ID, name_en, detail_en, price) VALUES
(0, 'Furnace', 'Smelts ore into ingots. VIT helps here.', 300),
(1, 'Forge', 'Makes swords, axes and heavy armour. STR helps here.', 300),
(2, 'Handwork Bench', 'Makes bows, wands and light armour. DEX helps here.', 200),
(3, 'Magic Table', 'Enchants gear with elements. INT helps here.', 500),
(4, 'Stable', 'Sends staff out on expeditions.', 400),
(5, 'Storage Chest', 'A chest that holds 10 items.', 100),
(6, 'Bigger Chest', 'Makes a chest hold 10 more items.', 150),
(7, 'Sold out', 'You already own every one of these.', 0);
