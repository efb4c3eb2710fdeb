-- Yao_gamekaifu: game-server openings (DBYao_gamekaifu), Access (Jet) DDL for the database AccessConn names.
CREATE TABLE Yao_gamekaifu (id COUNTER PRIMARY KEY, gamename LONGTEXT, kfmc LONGTEXT, kftime TEXT(50), kfurl TEXT(200), kfzt TEXT(200), kfczurl TEXT(200), czjl LONGTEXT)
