/*
 * Three language choices, where English is 0, ChineseS 1 and ChineseT 2.
 */
using UnityEngine;

public enum Language 
{
	English,
	ChineseS,
	ChineseT
}
