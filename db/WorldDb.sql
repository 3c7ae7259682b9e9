-- The WorldDb schema in PostgreSQL, with the continents the site lists (it cannot add one).
CREATE TABLE "Continents" (
    "ContinentId" serial PRIMARY KEY,
    "Name" text NOT NULL
);
CREATE TABLE "Countries" (
    "CountryId" serial PRIMARY KEY,
    "Name" text NOT NULL,
    "Population" integer NOT NULL,
    "Language" text,
    "ContinentId" integer NOT NULL REFERENCES "Continents"
);
CREATE TABLE "Towns" (
    "TownId" serial PRIMARY KEY,
    "Name" text NOT NULL,
    "Population" integer NOT NULL,
    "CountryId" integer NOT NULL REFERENCES "Countries" ON DELETE CASCADE
);
INSERT INTO "Continents" ("Name") VALUES
    ('Africa'), ('Antarctica'), ('Asia'), ('Australia'), ('Europe'), ('North America'), ('South America');
