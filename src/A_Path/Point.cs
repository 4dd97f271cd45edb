namespace A_Path
{
	/// <summary>
	/// A cell of the path search, with its total cost F.
	/// </summary>
	public class Point
	{
		public int X;
		public int Y;
		public int F;

		public Point(int x, int y)
		{
			X = x;
			Y = y;
		}
	}
}
