using System;
using UnityEngine;

/// <summary>
/// The partner the game runs for. It is a setting, read once: the GAME_PARTNER environment
/// variable, else Facebook.
/// </summary>
public static class PartnerSetup
{
	public const PartnerKind DefaultPartner = PartnerKind.Facebook;

	public static PartnerKind partner = ReadPartner();

	public static PartnerConfig currentPartnerConfig = new PartnerConfig(partner);

	private static PartnerKind ReadPartner()
	{
		string setting = Environment.GetEnvironmentVariable("GAME_PARTNER");
		if (string.IsNullOrEmpty(setting))
		{
			return DefaultPartner;
		}
		try
		{
			return (PartnerKind)Enum.Parse(typeof(PartnerKind), setting, true);
		}
		catch (ArgumentException)
		{
			Debug.LogWarning("Unknown partner " + setting + ", using " + DefaultPartner);
			return DefaultPartner;
		}
	}
}
