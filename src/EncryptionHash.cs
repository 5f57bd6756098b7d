/// <summary>
/// The string hash that seeds pfloat's offsets from the device id: the same hash as pint's.
/// (Encryption.cs holds pint, pfloat and PintHelper.)
/// </summary>
public static class Encryption
{
	public static int HashInt(string s)
	{
		return pint.Hash(s);
	}
}
