-- Lines of the story events (EventControl.Act), spoken in ID order: event = event id, people = speaker
-- (-1 the owner, 0 the owner's friend, else a stuff id).
CREATE TABLE Event (
  ID INTEGER PRIMARY KEY,
  event INTEGER,
  people INTEGER,
  english TEXT,
  chinese TEXT DEFAULT '',
  tw_chinese TEXT DEFAULT '',
  japanese TEXT DEFAULT '');
INSERT INTO Event (ID, event, people, english) VALUES
(0, 0, 0, 'There you are! Welcome to your very own shop.'),
(1, 0, -1, 'It is small, but it is mine. Where do I even start?'),
(2, 0, 0, 'Every good shop starts with a work bench. Take this money to get going.'),
(3, 0, -1, 'Thank you! I will not let you down.'),
(4, 0, 0, 'Open the shop menu and buy a Handwork Bench first.');
