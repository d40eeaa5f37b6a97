-- Le tabelle delle legende nel database del progetto: DDL che Access e SQLite accettano entrambi.
CREATE TABLE Legend2 ([legname] VARCHAR(255), [legtype] VARCHAR(50), [precision] INT);
CREATE TABLE LegendRow2 ([name] VARCHAR(255), [prog] INT, [color] VARCHAR(50), [from] DOUBLE, [to] DOUBLE, [tag] VARCHAR(255), [number] INT);
CREATE TABLE LegendRowLast2 ([name] VARCHAR(255), [prog] INT, [color] VARCHAR(50), [from] DOUBLE, [to] DOUBLE, [tag] VARCHAR(255), [number] INT);
