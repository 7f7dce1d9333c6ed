/// <summary>
/// Vertical alignment choice, where Top is 0 and Bottom is 1.
/// </summary>
public enum GameObjectAlign
{
	Top,
	Bottom
}
