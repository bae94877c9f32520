/*
 * Numbers each audio entry explicitly; Bgm and Se values are interleaved, not grouped by kind.
 */
using UnityEngine;

public enum Audio
{
	BgmGame = 0,
	BgmTitle = 1,
	SeAllButton = 2,
	SeDeath = 3,
	SeBestScore = 4,
	SeDailyBest = 5,
	BgmGame2 = 6,
	BgmGame3 = 7,
	SeLine = 8,
	NewSeBigShadow1 = 9,
	NewSeBigShadow2 = 10,
	NewSeGasaGasa = 11
}
