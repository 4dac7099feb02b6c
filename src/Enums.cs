// The game's shared enums: the screen/state the game is in, the menu's purchase ids and the sound choices.

public enum e_GAME_STATE
{
	none,
	Intro,
	Menu,
	LevelSelection,
	WeaponSelection,
	Settings,
	Store,
	Shop,
	Credits,
	DailyBonus,
	FirstTime,
	FreeCash,
	Rate,
	InGame,
	Pause,
	LevelComplete,
	LevelFail,
	ReteriveLevel,
	SkipLevel,
	Instructions,
	Help,
	Camera_End
}

public enum eBUTTON_CALL_STATE
{
	UnlockAllLevels,
	UnlockAllArrows,
	UnlockAllLevelsAndBows,
	CoinPack1,
	CoinPack2,
	CoinPack3,
	CoinPack4,
	CoinPack5,
	Discount
}

public enum eEffectSoundSource
{
	Button,
	Punch
}

public enum eBGSoundSource
{
	Menu,
	GamePlay
}
