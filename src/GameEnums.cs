// The game's enums, as the scripts name them.

public enum MapType { NormalMap, BossMap, LongMap }

public enum EnemyType { SMALLPLANE, MIDDLEPLANE, BOSS, SATELLITE, CHAINMINE }

public enum BossState { BossState1, BossState2, BossState3, BossState4 }

// Ready until the player's plane starts a level.
public enum GameState { Ready, Active, Finally }

// The first member of each weapon enum is the saved default (0 in PlayerPrefs).
public enum Bullet_type { Scattering, Sharp, laser }

public enum Missle_type { none, homingmissle, missle }

public enum Supply_type { Supply_bullet, Supply_missle, Supply_boom, Supply_weaponTop }

public enum ToggleStates { ON, OFF }

// How the player last came back to the menu: NotDone until a level is left.
public enum GameBackToMenu { NotDone, exitback, winback, loseback }
