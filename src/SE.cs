/*
 * Identifiers for the background tracks and sound effects used across the game.
 */
using UnityEngine;

public enum BGM {
	Title,
	Menu,
	Stage,
	Stage2,
	Stage3,
	Boss,	
	Result,		
	/// <summary>
	/// NUM_OF_ENUM counts the real entries above it and can serve as an array length.
	/// </summary>
	NUM_OF_ENUM,
	/// <summary>
	/// Set to 255, well past the count, so the silence value is never mistaken for a track index.
	/// </summary>
	NO_SOUND = 255,
};
public enum SE {
	Decide,
	Decide_pop,
	Cancel,
	Launch,
	Goal,
	
	Menu_pop,
	Menu_hover,
	
	PlayerBoost1,
	PlayerBoost2,
		
	PlayerSpdEnter,
	PlayerSpd,
	
	PlayerBomb,
	PlayerClushLight,
	PlayerBound,
	PlayerHibana,
	
	EffectItemGet,
	EffectSpdBlockBreak,	
	EffectLaunchBeam,
	EffectStayBeam,
	EffectChargeBeam,
	
	PlayerRefrect,
	EffectLaunchBeamFinal,
	EffectStayBeamFinal,
	EffectChargeBeamFinal,
	/// <summary>
	/// New effects must go before this entry to keep the count correct.
	/// </summary>
	NUM_OF_ENUM,
	NoSound = 255,
};
