/*
 * Three serializable bird kinds, valued 0 (Bird1) through 2 (Bird3).
 */
using System;

[Serializable]
public enum BirdType {
	Bird1,
	Bird2,
	Bird3
}
