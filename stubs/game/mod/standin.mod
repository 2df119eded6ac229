# Stand-in mod: its localisation/provinces.csv takes the place of the game's file of that name.
name="Stand-in mod"
extend="localisation"
