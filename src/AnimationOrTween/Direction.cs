namespace AnimationOrTween
{
	/// <summary>
	/// Tween direction -- forward, reverse, or the toggle of current via the tooltip.
	/// </summary>

	public enum Direction
	{
		/// <summary>
		/// Reverse and Forward are -1 and 1 so they can act as sign multipliers.
		/// </summary>
		Reverse = -1,
		Toggle = 0,
		Forward = 1,
	}
}
