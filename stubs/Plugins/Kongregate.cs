// Stand-in for the Kongregate portal API: outside the portal the game is never connected.
public static class Kongregate {
	public static bool isConnected { get { return false; } }
}
