/*
 * Holds a player's profile data and settings: nickname, XP and level, currencies, equipped item
 * ids, skill levels, colors, the daily match allowance, audio and vibration switches, sign-in and
 * sharing flags, and popup counters. A new profile starts with 10 matches dated today, with sound,
 * music and vibration on, 2 gold and tutorial stage 1.
 */
using System;
using UnityEngine;

public class PlayerDefinition
{
	public PlayerDefinition ()
	{
		// The date is stored as text in the current culture's short date format, so its form
		// depends on the device locale.
		date = DateTime.Today.Date.ToShortDateString( );

		remainingMatches = 10;
		dateOld = date;
		// The old values start as today's, so a server check on the first day keeps the 10 matches.
		remainingMatchesOld = remainingMatches;		

		music = true;
		sound = true;
		vibrate = true;
		signedInGPS = false;

		gold = 2;

		tutorialStage = 1;

        adsCounter = 0;

		isOldInstallation = false;
	}

	public string nick;
	public float ptsXP;
	public int  lvl;
	public int  tutorialStage;
	public float money;
	public float moneyTotal;
	public float gold;

	// The last equipment bought
	public int[] equimentsIds = new int[0];

	public int hatEqupId;
	public int shortsEqupId;
	public int glowesEqupId;
	public int bootsEqupId;

	public int hitLvl;
	public int defenseLvl;
	public int specialLvl;

	public int kickLvl;

	public int specialSkillId;

	// Fill clr
	public Color fillClr = new Color( 255, 255, 255 );
	public Vector2 fillClrPos = new Vector2( 100, 114 );

	public Color outlineClr = new Color( 0, 0, 0 );
	public Vector2 outlineClrPos;

	public string date;
	public bool hasPro;

	public int remainingMatches;	

	public string dateOld;
	public int remainingMatchesOld;

	public bool music;
	public bool sound;
	public bool vibrate;

    public bool signedInGPS;

    public bool sharedFacebook;
    public bool sharedTwitter;
    public bool sharedGooglePlus;

	public int adsCounter;

    public int popupsShareCounter;
    public int popupsRateCounter;

	public bool isOldInstallation;

}
