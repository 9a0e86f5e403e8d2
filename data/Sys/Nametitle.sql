-- Name prefixes of crafted items by title id (Storage columns 1 and 2), better with each step from 0 (none).
-- Each keeps its trailing space.
CREATE TABLE Nametitle (
  ID INTEGER PRIMARY KEY,
  ATK_en TEXT,
  ATK_cn TEXT DEFAULT '',
  ATK_tw TEXT DEFAULT '',
  ATK_jp TEXT DEFAULT '',
  MATK_en TEXT,
  MATK_cn TEXT DEFAULT '',
  MATK_tw TEXT DEFAULT '',
  MATK_jp TEXT DEFAULT '');
INSERT INTO Nametitle (ID, ATK_en, MATK_en) VALUES
(0, '', ''),
(1, 'Fine ', 'Glowing '),
(2, 'Sharp ', 'Bright '),
(3, 'Superb ', 'Radiant '),
(4, 'Masterwork ', 'Arcane '),
(5, 'Heroic ', 'Astral '),
(6, 'Legendary ', 'Celestial '),
(7, 'Sturdy ', 'Humming '),
(8, 'Keen ', 'Mystic '),
(9, 'Fierce ', 'Runic '),
(10, 'Heavy ', 'Starlit ');
