/*
 * Bundles UILabel appearance settings: gradient flag, size, colour and effect.
 */
using UnityEngine;

public class TextStyle
{
	public bool applyGradient = false;
	public int fontSize = 20;
	public Color color = Color.white;
	public UILabel.Effect effectStyle;
	public Color effectColor = Color.white;

	/// <summary>
	/// Sets all five fields, replacing the defaults.
	/// </summary>
	public TextStyle(bool a, int size, Color c, UILabel.Effect e, Color ec)
	{
		this.applyGradient = a;
		this.fontSize = size;
		this.color = c;
		this.effectStyle = e;
		this.effectColor = ec;
	}
}
