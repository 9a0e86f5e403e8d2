-- Food found on expeditions, by FoodID.ID (index into ItemList.Food).
CREATE TABLE Food (
  ID INTEGER PRIMARY KEY,
  name_en TEXT,
  name_cn TEXT DEFAULT '',
  name_tw TEXT DEFAULT '',
  name_jp TEXT DEFAULT '');
INSERT INTO Food (ID, name_en) VALUES
(0, 'Apple'),
(1, 'Mushroom'),
(2, 'Roast Meat'),
(3, 'Wild Berries'),
(4, 'Grilled Fish'),
(5, 'Bread'),
(6, 'Cheese'),
(7, 'Honey Cake'),
(8, 'Strange Herb'),
(9, 'Boiled Egg'),
(10, 'Carrot'),
(11, 'Stew');
