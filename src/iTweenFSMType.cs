/// <summary>
/// Enumerates tween kinds: all, move, rotate, scale, shake, position, value and look.
/// </summary>
public enum iTweenFSMType
{
    all,
			move,
			rotate,
			scale,
			shake,
			position,
			value,
			look
}
