/// <summary>
/// Gravity maths: unit offset of each direction (y grows downwards), diagonal slides, and the
/// rules between neighbouring cells of opposite gravity. None falls like Down.
/// </summary>
public static class DirectionExtensions
{
	static GravityDirection Effective(GravityDirection g)
	{
		return g == GravityDirection.None ? GravityDirection.Down : g;
	}

	public static void GetOffset(this GravityDirection g, out int dx, out int dy)
	{
		switch (Effective(g))
		{
			case GravityDirection.Left:
				dx = -1; dy = 0;
				break;
			case GravityDirection.Up:
				dx = 0; dy = -1;
				break;
			case GravityDirection.Right:
				dx = 1; dy = 0;
				break;
			default:
				dx = 0; dy = 1;
				break;
		}
	}

	public static bool Vertical(this GravityDirection g)
	{
		var effective = Effective(g);
		return effective == GravityDirection.Down || effective == GravityDirection.Up;
	}

	/// <summary>
	/// The two diagonal cells a candy may slide into: one step along gravity and one to each side.
	/// </summary>
	public static void GetDiagonalFallOffset(this GravityDirection g, out int dx1, out int dy1, out int dx2, out int dy2)
	{
		int dx, dy;
		g.GetOffset(out dx, out dy);
		if (dx == 0)
		{
			dx1 = -1; dy1 = dy;
			dx2 = 1; dy2 = dy;
		}
		else
		{
			dx1 = dx; dy1 = -1;
			dx2 = dx; dy2 = 1;
		}
	}

	public static bool IsOpposite(this GravityDirection g, GravityDirection other)
	{
		int dx1, dy1, dx2, dy2;
		g.GetOffset(out dx1, out dy1);
		other.GetOffset(out dx2, out dy2);
		return dx1 == -dx2 && dy1 == -dy2;
	}

	/// <summary>
	/// Between two different directions the lower value wins (Down over Left over Up over Right),
	/// so of two cells pushing into each other exactly one keeps its candy.
	/// </summary>
	public static bool HasPriorityOver(this GravityDirection g, GravityDirection other)
	{
		return Effective(g) < Effective(other);
	}

	/// <summary>
	/// True when (dx, dy) is one of the diagonal slides of this gravity.
	/// </summary>
	public static bool FitsDiagonalFall(this GravityDirection g, int dx, int dy)
	{
		int dx1, dy1, dx2, dy2;
		g.GetDiagonalFallOffset(out dx1, out dy1, out dx2, out dy2);
		return (dx == dx1 && dy == dy1) || (dx == dx2 && dy == dy2);
	}
}
