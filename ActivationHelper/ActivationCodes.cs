/*
 * Helpers for a product activation flow: composing a mailto link for an activation request,
 * converting between version codes and numeric versions, mapping products to families and SKUs,
 * and writing fields into a raw activation registry entry at fixed byte offsets. Other helpers
 * decide when to nag again, mix activation code bytes, and read the encrypted launch count from
 * the registry. The static BACacheIsSet flag and the cached product, level and version codes are
 * shared state: BAResetCache clears the flag, and BAIsCacheValidFor only reports a match while it
 * is set.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Management;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

internal partial class Module1
{

internal static unsafe void SendEmail(FNEActivationHelperWin* helper, std.ak* inToAddress, std.ak* inSubject, std.ak* inBody, std.ak* inAttachmentPath)
{
	string body;
	string mailto = null;
	body = null;
	string attachmentPath = null;
	
	mailto = "mailto:" + GetString(inToAddress);
	mailto += "?subject=" + GetString(inSubject);
	
	body = GetString(inBody);
	
	// A nonzero int at byte offset 16 of the string object is taken to mean an attachment path was
	// supplied.
	if (*(int*)((nint)inAttachmentPath + 16) != 0)
	{
		attachmentPath = GetString(inAttachmentPath);
		
		body += "\r\n\r\nBefore sending, please attach to this email the following file: ";
		body += Path.GetFileName(attachmentPath);
		body += "\r\nfrom file:///" + Path.GetDirectoryName(attachmentPath);
		
		// The attachment is added before EscapeUriString so the path is escaped with the rest of
		// the link.
		mailto += "&attachment=" + attachmentPath;
	}
	
	mailto = Uri.EscapeUriString(mailto);
	// The body is escaped separately with EscapeDataString so any '&' or '=' in it cannot break
	// the query, and it is appended after the link is escaped so it is not escaped twice.
	body = Uri.EscapeDataString(body);
	
	mailto += "&body=" + body;
	
	ShowWebPage(mailto, true);
}

internal static unsafe void ShowHelp(FNEActivationHelperWin* helper, std.ak* helpFilePath)
{
	ShowWebPage(GetString(helpFilePath), false);
}

internal static double VersionCodeToVersionDouble(OfficeVer ver)
{
	switch (ver)
	{
	case OfficeVer.Ver35:
		return 3.5;
	case OfficeVer.Ver40:
		return 4;
	case OfficeVer.Ver45:
		return 4.5;
	case OfficeVer.Ver50:
		return 5;
	case OfficeVer.Ver60:
		return 6;
	case OfficeVer.Ver70:
		return 7;
	case OfficeVer.Ver80:
		return 8;
	case OfficeVer.Ver90:
		return 9;
	case OfficeVer.Ver100:
		return 10;
	case OfficeVer.Ver110:
		return 11;
	case OfficeVer.Ver120:
		return 12;
	case OfficeVer.Ver130:
		return 13;
	case OfficeVer.Ver140:
		return 14;
	case OfficeVer.Ver150:
		return 15;
	case OfficeVer.Ver160:
		return 16;
	// VerNewer yields 0, which VersionDoubleToVersionCode maps to Ver80, so this code does not
	// survive a round trip.
	case OfficeVer.VerNewer:
		return 0;
	default:
		return 0;
	}
}

/// <summary>
/// Rounds to the nearest code at .5 boundaries: 12.4 gives Ver120, 12.5 gives Ver130, 16.5 or more
/// gives VerNewer.
/// </summary>
internal static OfficeVer VersionDoubleToVersionCode(double ver)
{
	// Every value below 8.5, including 3.5 through 7, collapses to Ver80.
	if (ver < 8.5)
	{
		return OfficeVer.Ver80;
	}
	
	if (ver < 9.5)
	{
		return OfficeVer.Ver90;
	}
	
	if (ver < 10.5)
	{
		return OfficeVer.Ver100;
	}
	
	if (ver < 11.5)
	{
		return OfficeVer.Ver110;
	}
	
	if (ver < 12.5)
	{
		return OfficeVer.Ver120;
	}
	
	if (ver < 13.5)
	{
		return OfficeVer.Ver130;
	}
	
	if (ver < 14.5)
	{
		return OfficeVer.Ver140;
	}
	
	if (ver < 15.5)
	{
		return OfficeVer.Ver150;
	}
	
	if (ver < 16.5)
	{
		return OfficeVer.Ver160;
	}
	
	return OfficeVer.VerNewer;
}

/// <summary>
/// Only these three product and level pairs have a SKU; every other pair gives UNKNOWN.
/// </summary>
internal static SKUActivated ProductAndLevelToSKU(ProdCode prod, LevCode lev)
{
    if (prod == ProdCode.REAL_StudioDev && lev == LevCode.CONST_COMMERCIAL)
        return SKUActivated.DEV_COMMERCIAL;

    if (prod == ProdCode.REAL_StudioDevWeb && lev == LevCode.CONST_COMMERCIAL)
        return SKUActivated.DEVWEB_COMMERCIAL;

    if (prod == ProdCode.Basic && lev == LevCode.CONST_POF)
        return SKUActivated.BASIC_POF;

    return SKUActivated.UNKNOWN;
}

internal static ProdCode ProductCodeToProductFamilyCode(ProdCode prod)
{
	switch (prod)
	{
	case ProdCode.Basic:
	case ProdCode.Product27:
	case ProdCode.REAL_StudioDevWeb:
		return ProdCode.Basic;
	case ProdCode.Product1:
	case ProdCode.Product32:
		return ProdCode.Product1;
	case ProdCode.Product2:
	case ProdCode.Product28:
		return ProdCode.Product2;
	case ProdCode.Product4:
	case ProdCode.Product24:
	case ProdCode.REAL_StudioDev:
		return ProdCode.Product4;
	case ProdCode.Product17:
	case ProdCode.Product33:
		return ProdCode.Product17;
	case ProdCode.Product3:
	case ProdCode.Product5:
	case ProdCode.Product6:
	case ProdCode.Product8:
	case ProdCode.Product9:
	case ProdCode.Product10:
	case ProdCode.Product11:
	case ProdCode.Product12:
	case ProdCode.Product13:
	case ProdCode.Product14:
	case ProdCode.Product15:
	case ProdCode.Product16:
	case ProdCode.Product18:
	case ProdCode.Product19:
	case ProdCode.Product20:
	case ProdCode.Product21:
	case ProdCode.Product22:
	case ProdCode.Product23:
	case ProdCode.Product25:
	case ProdCode.Product26:
	case ProdCode.Product29:
	case ProdCode.Product90:
		return prod;
	// Codes not listed here, including Unknown itself, map to Unknown.
	default:
		return ProdCode.Unknown;
	}
}

[return:MarshalAs(UnmanagedType.U1)]
internal static bool IsValidatedBy(double verToBeChecked, double potentialParentVer)
{
	// Allows a 0.01 tolerance: 15.0 is validated by 14.99 (14.99 <= 14.99), but not by 14.98.
	return (verToBeChecked - 0.01) <= potentialParentVer;
}

internal static unsafe void SetActivationCode(ActivationRegEntry* entry, std.ak* ac)
{
	apx((std.ak*)((nint)entry + 28), ac, 0, wv);
}

/// <summary>
/// Writes four fields in place; entry must point to at least 192 writable bytes, since the last
/// long ends at offset 192.
/// </summary>
internal static unsafe void SetTimebombInfo(ActivationRegEntry* entry, [MarshalAs(UnmanagedType.U1)] bool hadExpiredLicense, [MarshalAs(UnmanagedType.U1)] bool isTrial, long tb)
{
	*(sbyte*)((nint)entry + 176) = 1;
	*(bool*)((nint)entry + 178) = hadExpiredLicense; 
	*(bool*)((nint)entry + 177) = isTrial;
	*(long*)((nint)entry + 184) = tb;
}

internal static unsafe void SetNagTime(ActivationRegEntry* entry, long nt)
{
	*(long*)((nint)entry + 168) = nt;
}

internal static unsafe void SetKeyName(ActivationRegEntry* entry, std.ak* s)
{
	apx((std.ak*)entry, s, 0, wv);
}

[return:MarshalAs(UnmanagedType.U1)]
internal static bool TimeToNagAgain(long nagtime)
{
	 bool result;
	DateTime nextNag, lastNag;
	nextNag = default(DateTime);
	lastNag = nextNag;
	
	// nagtime is a tick count from DateTime.MinValue; 0 gives year 1, so the result is true. A
	// negative or too-large value makes AddTicks or AddDays throw.
	lastNag = lastNag.AddTicks(nagtime);
	
	nextNag = lastNag.AddDays(2);

	// True only once more than two days have passed since the stored time.
	result = (DateTime.Now > nextNag ? true : false);
	return result;
}

/// <summary>
/// Each output byte is 255 XORed with every input byte except the one at the same index. With in =
/// {1, 2}, out becomes {253, 254}. The buffers must not overlap, or later bytes would read
/// already-changed values. A numBytes of zero or less leaves out untouched.
/// </summary>
internal static unsafe void ActCodeEncrypt(byte* @in, byte* @out, int numBytes)
{
	for (int i = 0; i < numBytes; i++)
	{
		@out[i] = 255;
		
		for (int j = 0; j < numBytes; j++)
		{
			if (i != j)
				@out[i] = (byte)(@out[i] ^ @in[j]);
		}
	}
}

internal static unsafe int GetTimebombStatusFromActCode(std.ak* actcode)
{
	int status;
	long timebomb = GetTimebombFromActCode(actcode);
	status = GetTimebombStatus(timebomb);
	
	return status;
}

internal static void BAResetCache()
{
	BACacheIsSet = false;
}

[return:MarshalAs(UnmanagedType.U1)]
internal static bool BAIsCacheSet()
{
	 bool isSet = BACacheIsSet;
	return isSet;
}

[return:MarshalAs(UnmanagedType.U1)]
internal static unsafe bool BAIsCacheValidFor(ProgInfo* whatToActivate, [MarshalAs(UnmanagedType.U1)] bool overrideToUseLegacy)
{
	 bool result;

	// Forced to false when the legacy override applies, even if the cache holds the same product.
	if (!BACacheIsSet || (Legacy && overrideToUseLegacy))
	{
		result = false;
	}
	else
	{
		ProdCode prod;
		LevCode level;
		// ProgInfo is read as three ints: product at offset 0, level at 4, version at 8.
		OfficeVer ver = (OfficeVer)(*(int*)((nint)whatToActivate + 8));
		level = (LevCode)(*(int*)((nint)whatToActivate + 4));
		prod = (ProdCode)(*(int*)whatToActivate);
		
		result = BACacheverCode == ver && BAcachelevCode == level && BAcacheProdCode == prod;
	}
	
	return result;
}

internal static int GetLaunchCountValue(ProdCode prod, LevCode level, OfficeVer ver)
{
	string keyStr;
	RegistryKey key;
	object valueObj;
	keyStr = null;
	key = null;
	valueObj = null;
	keyStr = CreateSecurityKeyString(prod, ver, level);
	
	key = null;
	valueObj = null;
	
	// HKCU is tried first only when it is the writable branch.
	if (GetWriteableRegistryBranch() == Registry.CurrentUser)
	{
		key = OpenSubkeyReadonly(@"HKCU\" + keyStr);
		
		if (key != null)
		{
			valueObj = key.GetValue("Launch Count");
			
			if (valueObj == null)
			{
				key.Close();
				key = null;
			}
		}
	}
	
	// if not found under HKCU, or subtree found but no entry inside it, look up the key without the HKCU prefix
	if (key == null)
	{
		key = OpenSubkeyReadonly(keyStr);
		
		if (key == null)
		{
			// -1 means no launch count is stored.
			return -1;
		}
		
		valueObj = key.GetValue("Launch Count");
		
		if (valueObj == null)
		{
			key.Close();

			return -1;
		}
	}

	// Convert.ToInt64 throws if the stored value is not numeric. The key is closed before the
	// value is decrypted.
	long encryptedValue = Convert.ToInt64(valueObj);
	key.Close();
	return DecryptLaunchCount(encryptedValue, prod, level, ver);
}

}
