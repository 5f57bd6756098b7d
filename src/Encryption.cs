/*
 * Keeps numbers in memory in scrambled form so that tampering can be detected. pint stores each
 * int three ways, each masked with constants and with per-device or per-instance random values.
 * Every read decodes all three, records any disagreement in PintHelper.Hacking and returns their
 * XOR. pfloat does the same with two linear encodings of a float. PintHelper holds the shared
 * state: the member name stack whose joined path keys a saved pint, the save salt and the hacking
 * flags.
 */
using System;
using UnityEngine;
using System.Text;
using System.Collections.Generic;

public static class PintHelper
{
	/// <summary>
	/// Push a name before saving or loading a member and pop it after; MemberPath, and so
	/// pint.MemberKey, matches between save and load only if the same names are pushed in the same
	/// order.
	/// </summary>
	static List<string> MemberNameStack = new List<string>();

	static public void PushMemberName(string s)
	{
        MemberNameStack.Add(s);
	}
    static public void PopMemberName()
	{
        // RemoveAt(-1) throws on an empty stack, so every pop must pair with an earlier push.
        MemberNameStack.RemoveAt(MemberNameStack.Count - 1);
	}
	static public string MemberPath
	{
		get {
			// Joins the stack with '/', e.g. pushing "Player" then "Gold" gives "Player/Gold".
			var path = new StringBuilder();
			bool first = true;
            foreach (var t in MemberNameStack)
            {
				if (!first)
				{
					path.Append('/');
				}
				first = false;
				path.AppendFormat(t);
            }
			return path.ToString();
        }
	}
	static public void ClearPath()
	{
        MemberNameStack.Clear();
	}

	#region Hacking

	static public bool WasHacked = false;

	static public void SetHacking(string memoryHacking)
	{
		WasHacked = true;
	}

#endregion

	static public bool CheckSave = true;
	static public bool EncryptPint = true;

	static public int SaveRandom = 0;
	static public int Hacking = 0;

	static public bool CheckMemoryHacking = false;

	static public string DeviceID = SystemInfo.deviceUniqueIdentifier;

	static public void CheckHacking()
	{
		// Sticky: once Hacking is non-zero, WasHacked becomes true and nothing here sets it back.
		WasHacked = WasHacked || Hacking != 0;
	}

}
public class pfloat
{
	static float static_random;
	static float static_random2;

	float value;
	float? random;

    static pfloat()
    {
		// Both offsets come from the same device hash, so the encoding differs between devices but
		// stays stable on one device.
		static_random = Encryption.HashInt(PintHelper.DeviceID) % 10000 / 100.0f;
		static_random2 = Encryption.HashInt(PintHelper.DeviceID) % 9876 / 100.0f;
    }

	internal void SetValue(float plain)
	{
		value = plain * -3.4513f + static_random;
		random = plain * 0.1234f - static_random2;
	}
	internal float GetValue()
	{
		var return_value = (value - static_random) / -3.4513f;
		var random_return_value = (random.Value + static_random2) / 0.1234f;
		// Inverts both encodings; with untouched storage they decode alike, the truncated
		// difference is 0 and Hacking is unchanged, and any gap under 1 also truncates to 0.
		int random_int = (int)Mathf.Abs(return_value - random_return_value);
		PintHelper.Hacking += random_int;
		return return_value;
	}
	public override string ToString()
	{
		return GetValue().ToString();
	}

	public pfloat Clone()
	{
		return GetValue();
	}
	public static implicit operator pfloat(float x) 
	{
		pfloat d = new pfloat();
		d.SetValue(x);
		return d;
	}

	public static implicit operator float(pfloat x)
	{
		// A null pfloat reads as 0.
		return x == null ? 0 : x.GetValue();
	}

}

public class pint
{
	internal int d0;
	internal int? d1;

	internal IntPtr? d2;

	internal int rand1;

    const int a1 = 160297508;
    const int a2 = 9578;
    const int a3 = 8987394;
    const int a4 = 9899834;
    const int a5 = 988670673;
    const int a6 = 142463744;
    const int a7 = 180154659;

	internal int? rand2;
    internal int rand3;

    static int indexer;
    static int static_random;

    public pint()
	{
	}

    static pint()
	{
        indexer = static_random = Hash(PintHelper.DeviceID);
	}

	void SetRandom()
	{
		// Advances a shared linear-congruential sequence twice per SetValue, so every stored value
		// gets fresh rand1 and rand2 masks; rand3 comes from Unity's random generator.
		indexer = indexer * 199933 + 1193;
        rand1 = indexer;

        indexer = indexer * a4 + 3779;
        rand2 = indexer;
        rand3 = UnityEngine.Random.Range(Int32.MinValue, Int32.MaxValue);
    }

	internal void SetValue(int plain)
	{
        SetRandom();
        d1 = null;
		d0 = (plain ^ a7) + rand1;
        d1 = plain ^ a5 ^ rand3;
        d2 = new IntPtr((plain ^ a6 ^ static_random) - rand2.Value);
	}
	internal int GetValue()
	{
		// Each copy decodes on its own; untouched, all three equal the value and v ^ v ^ v is v,
		// e.g. 5 ^ 5 ^ 5 = 5.
		var plain = (d0 - rand1) ^ a7;
        var plain1 = d1.Value ^ a5 ^ rand3;
        var plain2 = (d2.Value.ToInt32() + rand2.Value) ^ a6 ^ static_random;

		if (PintHelper.CheckMemoryHacking) {
			PintHelper.Hacking |= plain ^ plain1 | plain1 ^ plain2;
        }

        // Logs on every read once WasHacked is set, but still returns the value.
        if (PintHelper.WasHacked) {
            Debug.LogError("Memory Hacking!");
        }
        return plain ^ plain1 ^ plain2;
	}

	internal static int Hash(string s)
	{
        int hash = 0;
		foreach(char c in s)
		{
			hash=hash*a2 + 3407 + c;
		}
		return hash;
	}

    public static int MemberKey
    {
        get {
            return Hash(PintHelper.MemberPath);
        }
    }
	internal string EncryptForSave()
	{
        // Addition and subtraction bind tighter than ^, so first is (value + SaveRandom) ^ a1 and
        // second is (value - a3) ^ MemberKey; DecryptFromSave undoes each in reverse.
        int first = GetValue() + PintHelper.SaveRandom ^ a1;
        int second = GetValue() - a3 ^ MemberKey;
        return string.Format("{0},{1}", first, second);
    }
	internal void DecryptFromSave(int a, int b)
	{
		// Only the first half sets the value, whether or not the save is checked. The second half
		// is used only to compare against it when CheckMemoryHacking is on.
		int ratio = (a ^ a1) - PintHelper.SaveRandom;
		if (PintHelper.CheckSave)
		{
            // MemberKey is recomputed from the current name stack, so the check passes only if the
            // same path is pushed as at save time.
            int secondRatio = (b ^ MemberKey) + a3;

            if (PintHelper.CheckMemoryHacking) {
				PintHelper.Hacking |= ratio ^ secondRatio;
			}
		}
        // SetValue draws fresh masks, so the in-memory form differs from the one held before
        // saving.
        SetValue(ratio);
	}

	public override string ToString()
	{
		return GetValue().ToString();
	}
	public pint Clone()
	{
		return GetValue();
	}

    /// <summary>
    /// Accepts the "first,second" string that EncryptForSave writes, or a number with first in its
    /// low 32 bits and second in its high 32 bits.
    /// </summary>
    public static pint Parse(Boomlagoon.JSON.JSONValue encrypted)
    {
        pint value = new pint();
        if (encrypted.Type == Boomlagoon.JSON.JSONValueType.STRING)
        {
            int commaIndex = encrypted.Str.IndexOf(',');
            int decrypted = Int32.Parse(encrypted.Str.Substring(0, commaIndex));
            int decryptedMask = Int32.Parse(encrypted.Str.Substring(commaIndex + 1));

            value.DecryptFromSave(decrypted, decryptedMask);

        }
        else {
            // Casting each half to int keeps its bit pattern, e.g. low bits 0xFFFFFFFF become -1.
            int decrypted = (int)(encrypted.Ulong & 0xffffffff);
            int decryptedMask = (int)((encrypted.Ulong & 0xffffffff00000000) >> 32);
            value.DecryptFromSave(decrypted, decryptedMask);
        }
        return value;
    }

    public static implicit operator pint(int x) 
	{
		pint d = new pint();
		d.SetValue(x);
		return d;
	}

	public static implicit operator int(pint x)
	{
		return x.GetValue();
	}

}
