/*
 * Native-layout helpers that work on raw memory for an activation module: a vector of 96-byte
 * FNELicense records (begin, end and capacity words at offsets 0, 4 and 8), counted strings and a
 * FILE-backed stream buffer, plus managed helpers for registry access, activation HTML pages, name
 * splitting and tag extraction. The vector helpers (avw, awl, axb, bbe/bbf, bbh, bce/bch) walk
 * records by adding 96 to a pointer, and each record is destroyed through axi, which forwards to
 * axl. String comparisons all go through awv, which picks the character pointer from the capacity
 * word before calling avd. The stream-buffer helpers share fields of std.jl: the FILE pointer at
 * 84, the conversion facet at 68, the one-byte putback slot at 72 and the saved get pointers at 60
 * and 64. GetWriteableRegistryBranch caches its probe result in Module1.yg, so the registry is
 * probed once per process until that field changes.
 */
using System;

using System.Collections.Generic;




using System.IO;





using Microsoft.Win32;

using System.Management;

using System.Net.NetworkInformation;


using System.Windows.Forms;

using System.Runtime.CompilerServices;

using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Tears down a license vector: when a buffer exists it calls bpf, destroys every 96-byte
	/// record from begin up to the end pointer, and frees the block. It then zeroes all three
	/// words, so calling it again on the same vector does nothing.
	/// </summary>
	internal unsafe static void avw(std.ho* d)
	{
		if (*(int*)d != 0)
		{
			bpf((std._Container_base0*)d);
			FNELicense* last = (FNELicense*)(*(int*)((nint)d + 4));
			FNELicense* ptr;
			for (ptr = (FNELicense*)(*(int*)d); ptr != last; ptr = (FNELicense*)((nint)ptr + 96))
			{
				axi((std.hq*)((nint)d + 12), ptr);
			}
			delete((void*)(*(int*)d));
		}
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)((nint)d + 8) = 0;
	}

	/// <summary>
	/// Leaves an empty vector by zeroing begin, end and capacity; the allocator argument is not
	/// read.
	/// </summary>
	internal unsafe static std.hs* avx(std.hs* d, std.hq* _Al)
	{
		*(int*)d = 0;
		*(int*)((nint)d + 4) = 0;
		*(int*)((nint)d + 8) = 0;
		return d;
	}

	internal unsafe static void avy(std.hs* d)
	{
	}

	internal unsafe static std.hq* avz(std.hq* d)
	{
		return d;
	}

	[SpecialName]
	internal unsafe static std.hq* avz(std.hq* d, std.hq* e)
	{
		return d;
	}

	/// <summary>
	/// Releases the buffer only when bit 1 at offset 64 is set, which awn sets after allocating its
	/// own copy. Both pointer sets are then nulled and the end mark at 60 and bit 1 are cleared, so
	/// a second call does not free again.
	/// </summary>
	internal unsafe static void awc(std.hp* d)
	{
		if ((*(int*)((nint)d + 64) & 1) != 0)
		{
			delete((void*)bpr((std.ce*)d));
		}
		bpx((std.ce*)d, null, null, null);
		bqa((std.ce*)d, null, null);
		*(int*)((nint)d + 60) = 0;
		*(int*)((nint)d + 64) = *(int*)((nint)d + 64) & -2;
	}

	/// <summary>
	/// Only the character pointer is kept; the string argument is not used.
	/// </summary>
	internal unsafe static std.am* awd(std.am* d, sbyte* _Parg, std._Container_base0* _Pstring)
	{
		*(int*)d = (int)_Parg;
		return d;
	}

	/// <summary>
	/// Moves the stored pointer back by _Off bytes; awp below moves it forward.
	/// </summary>
	internal unsafe static std.am* awe(std.am* d, int _Off)
	{
		*(int*)d = *(int*)d - _Off;
		std.am* result = d;
		return result;
	}

	internal unsafe static std.bx* awi(std.bx* d, std.bx* _Right)
	{
		std.bx* result = aqd(d, _Right, 0u, ww);
		return result;
	}

	internal unsafe static std.dc* awj(std.bx* d, std.dc* e)
	{
		std.dc* result = e;
		return result;
	}

	internal unsafe static void awl(std.ho* d, FNELicense* _First, FNELicense* _Last)
	{
		FNELicense* ptr;
		for (ptr = _First; ptr != _Last; ptr = (FNELicense*)((nint)ptr + 96))
		{
			axi((std.hq*)((nint)d + 12), ptr);
		}
	}

	internal unsafe static void awm(std.hq* d, FNELicense* _Ptr, uint count)
	{
		delete((void*)_Ptr);
	}

	/// <summary>
	/// Copies _Count bytes into a new buffer from arm and sets up the stream over it. Nothing is
	/// allocated when _Count is 0 or when state bits 2 and 4 are both set, and in that case bit 1
	/// stays clear so awc frees nothing.
	/// </summary>
	internal unsafe static void awn(std.hp* d, sbyte* _Ptr, uint _Count, int _State)
	{
		*(int*)((nint)d + 60) = 0;
		*(int*)((nint)d + 64) = _State;
		if (_Count != 0U && (*(int*)((nint)d + 64) & 6) != 6)
		{
			sbyte* ptr = arm(_Count, 0);
			memcpy((void*)ptr, (void*)_Ptr, _Count);
			*(int*)((nint)d + 60) = (int)ptr + (int)_Count;
			// Bit 4 clear means a get area is wanted; it spans the whole copy.
			if ((*(int*)((nint)d + 64) & 4) == 0)
			{
				bpx((std.ce*)d, ptr, ptr, (sbyte*)(void*)((nint)(void*)ptr + (nint)_Count));
			}
			// Bit 2 clear means a put area is wanted. With bit 0x10 set the write position starts
			// at the end of the copy, so writes append; otherwise they overwrite from the start.
			if ((*(int*)((nint)d + 64) & 2) == 0)
			{
				sbyte* ptr2;
				if ((*(int*)((nint)d + 64) & 0x10) != 0)
				{
					ptr2 = (sbyte*)(void*)((nint)(void*)ptr + (nint)_Count);
				}
				else
				{
					ptr2 = ptr;
				}
				bqa((std.ce*)d, ptr, ptr2, (sbyte*)(void*)((nint)(void*)ptr + (nint)_Count));
				// When no get area was set, one is still bound with a null current pointer so
				// later code has a buffer base.
				if (bps((std.ce*)d) == null)
				{
					bpx((std.ce*)d, ptr, null, ptr);
				}
			}
			*(int*)((nint)d + 64) = *(int*)((nint)d + 64) | 1;
		}
	}

	/// <summary>
	/// Turns mode bits into state bits that awn reads: a missing 1 adds 4 (no get area), a missing
	/// 2 adds 2 (no put area), 8 stays 8 and 4 becomes 0x10. For example mode 1 gives 2, mode 3
	/// gives 0, and mode 2|8 gives 4|8 = 12.
	/// </summary>
	internal unsafe static int awo(std.hp* d, int _Mode)
	{
		int num = 0;
		if ((_Mode & 1) == 0)
		{
			num |= 4;
		}
		if ((_Mode & 2) == 0)
		{
			num |= 2;
		}
		if ((_Mode & 8) != 0)
		{
			num |= 8;
		}
		if ((_Mode & 4) != 0)
		{
			num |= 0x10;
		}
		int result = num;
		return result;
	}

	internal unsafe static std.am* awp(std.am* d, int _Off)
	{
		*(int*)d = *(int*)d + _Off;
		std.am* result = d;
		return result;
	}

	internal unsafe static std.bx* bst(std.bx* d, std.bx* _Right)
	{
		std.bx* result = aqd(d, _Right, 0u, ww);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool awu(std.ak* _Left, std.ak* _Right)
	{
		int num;
		if (!awv(_Left, _Right))
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = (byte)num != 0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool awv(std.ak* _Left, std.ak* _Right)
	{
		sbyte* ptr;
		if (16u <= (uint)(*(int*)((nint)_Right + 20)))
		{
			ptr = (sbyte*)(*(int*)_Right);
		}
		else
		{
			ptr = (sbyte*)_Right;
		}
		uint length = (uint)(*(int*)((nint)_Right + 16));
		int num;
		if (avd(_Left, 0u, (uint)(*(int*)((nint)_Left + 16)), ptr, length) == 0)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = (byte)num != 0;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool awv(std.ak* _Left, sbyte* _Right)
	{
		uint num = strlen(_Right);
		int num2;
		if (avd(_Left, 0u, (uint)(*(int*)((nint)_Left + 16)), _Right, num) == 0)
		{
			num2 = 1;
		}
		else
		{
			num2 = 0;
		}
		bool result = (byte)num2 != 0;
		return result;
	}

	internal unsafe static std.dc* awy(std.dc* _Arg)
	{
		std.dc* result = _Arg;
		return result;
	}

	internal unsafe static std.bx* awz(std.bx* _Arg)
	{
		std.bx* result = _Arg;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool axa(std.dc* _Left, std.dc* _Right)
	{
		int num = 1;
		int num2;
		if (num == 0)
		{
			num2 = 1;
		}
		else
		{
			num2 = 0;
		}
		bool result = (byte)num2 != 0;
		return result;
	}

	internal unsafe static void axb(FNELicense* _First, FNELicense* _Last, std.hq* _Al)
	{
		FNELicense* ptr;
		for (ptr = _First; ptr != _Last; ptr = (FNELicense*)((nint)ptr + 96))
		{
			axi(_Al, ptr);
		}
	}

	/// <summary>
	/// Compares against the whole of _Right by passing uint.MaxValue as the count.
	/// </summary>
	internal unsafe static std.ak* axc(std.ak* d, uint _Off, std.ak* _Right)
	{
		std.ak* result = axc(d, _Off, _Right, 0u, uint.MaxValue);
		return result;
	}

	internal unsafe static std.ak* axc(std.ak* d, uint _Off, sbyte* _Ptr)
	{
		uint num = strlen(_Ptr);
		std.ak* result = axc(d, _Off, _Ptr, num);
		return result;
	}

	/// <summary>
	/// Returns the capacity word at offset 20, the same word awv uses to tell inline storage from a
	/// separate block.
	/// </summary>
	internal unsafe static uint axd(std.ak* d)
	{
		uint result = (uint)(*(int*)((nint)d + 20));
		return result;
	}

	internal unsafe static std.ak* axf(std.ak* _Arg)
	{
		std.ak* result = _Arg;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool axg(std.dc* d, std.dc* e)
	{
		bool result = true;
		return result;
	}

	internal unsafe static std._Nonscalar_ptr_iterator_tag axh(FNELicense* d, FNELicense* e)
	{
		std._Nonscalar_ptr_iterator_tag result = default(std._Nonscalar_ptr_iterator_tag);
		return result;
	}

	internal unsafe static void axb(FNELicense* _First, FNELicense* _Last, std.hq* _Al, std._Nonscalar_ptr_iterator_tag tag)
	{
		FNELicense* ptr;
		for (ptr = _First; ptr != _Last; ptr = (FNELicense*)((nint)ptr + 96))
		{
			axi(_Al, ptr);
		}
	}

	/// <summary>
	/// All three destroy helpers ignore their first argument and pass the record to axl with 0.
	/// </summary>
	internal unsafe static void axi(std.hq* _Alval, FNELicense* _Pdest)
	{
		axl(_Pdest, 0u);
	}

	internal unsafe static void axj(std.hq* d, FNELicense* _Ptr)
	{
		axl(_Ptr, 0u);
	}

	internal unsafe static void axk(FNELicense* _Ptr)
	{
		axl(_Ptr, 0u);
	}

	/// <summary>
	/// Copies the embedded UserInfo at 56 and the strings at 28 and 0, then the plain fields at
	/// 168, 176 to 178 and 184.
	/// </summary>
	internal unsafe static void axx(ActivationRegEntry* d, ActivationRegEntry* rhs)
	{
		ayp((UserInfo*)((nint)d + 56), (UserInfo*)((nint)rhs + 56));
		apx((std.ak*)((nint)d + 28), (std.ak*)((nint)rhs + 28), 0u, wv);
		apx((std.ak*)d, (std.ak*)rhs, 0u, wv);
		*(long*)((nint)d + 168) = *(long*)((nint)rhs + 168);
		*(byte*)((nint)d + 176) = *(byte*)((nint)rhs + 176);
		*(byte*)((nint)d + 177) = *(byte*)((nint)rhs + 177);
		*(byte*)((nint)d + 178) = *(byte*)((nint)rhs + 178);
		*(long*)((nint)d + 184) = *(long*)((nint)rhs + 184);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool axy(ActivationRegEntry* d, ActivationRegEntry* rhs)
	{
		int num;
		if (awv((std.ak*)((nint)d + 28), (std.ak*)((nint)rhs + 28)) && *(byte*)((nint)d + 176) == *(byte*)((nint)rhs + 176) && *(long*)((nint)d + 168) == *(long*)((nint)rhs + 168) && *(byte*)((nint)d + 178) == *(byte*)((nint)rhs + 178) && *(long*)((nint)d + 184) == *(long*)((nint)rhs + 184))
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = (byte)num != 0;
		return result;
	}

	/// <summary>
	/// UserInfo holds four 28-byte string objects at offsets 0, 28, 56 and 84, each copied in full.
	/// </summary>
	internal unsafe static void ayp(UserInfo* d, UserInfo* rhs)
	{
		apx((std.ak*)d, (std.ak*)rhs, 0u, wv);
		apx((std.ak*)((nint)d + 28), (std.ak*)((nint)rhs + 28), 0u, wv);
		apx((std.ak*)((nint)d + 56), (std.ak*)((nint)rhs + 56), 0u, wv);
		apx((std.ak*)((nint)d + 84), (std.ak*)((nint)rhs + 84), 0u, wv);
	}

	/// <summary>
	/// The fax and email pages are built first because the main page takes their file names. Each
	/// step runs only if the one before returned a non-empty path, and only the final page is
	/// shown.
	/// </summary>
	internal static void CreateAndShowActivationHTMLPage(string filename, string name, string version, string serial, string company, string email, string actcode)
	{
		string faxPage = null;
		string emailPage = null;
		string activationPage = null;
		faxPage = Module1.CreateModifiedActivationHTMLPage("registerproductfax.html", name, version, serial, company, email, "", "", actcode);
		if (!string.IsNullOrEmpty(faxPage))
		{
			emailPage = Module1.CreateModifiedActivationHTMLPage("registerproductemail.html", name, version, serial, company, email, "", "", actcode);
			if (!string.IsNullOrEmpty(emailPage))
			{
				activationPage = Module1.CreateModifiedActivationHTMLPage(filename, name, version, serial, company, email, Path.GetFileName(faxPage), Path.GetFileName(emailPage), actcode);
				if (!string.IsNullOrEmpty(activationPage))
				{
					Module1.ShowWebPage(activationPage, false);
				}
			}
		}
	}

	/// <summary>
	/// Giving the message box a topmost owner form keeps it above other windows.
	/// </summary>
	internal static DialogResult ayq(string s1, string s2, MessageBoxButtons buttons, MessageBoxIcon icon, MessageBoxDefaultButton defaultButton)
	{
		Form form = null;
		DialogResult result;
		form = new Form();
		form.TopMost = true;
		result = MessageBox.Show(form, s1, s2, buttons, icon, defaultButton);
		return result;
	}

	/// <summary>
	/// Splits at the last space. "Ann Marie Lee" gives fname "Ann Marie" and lname "Lee"; "Cher"
	/// has no space, so spaceIndex is -1, fname is empty and lname is the whole name.
	/// </summary>
	internal static void NameSplit(string name, ref string fname, ref string lname)
	{
		string trimmed = null;
		trimmed = name.Trim();
		int spaceIndex = trimmed.LastIndexOf(' ');
		if (spaceIndex > 0)
		{
			fname = trimmed.Substring(0, spaceIndex);
		}
		else
		{
			fname = "";
		}
		lname = trimmed.Substring(spaceIndex + 1);
	}

	/// <summary>
	/// Module1.yg caches the result: 1 for HKLM, 2 for HKCU, 3 for neither. Any other value makes
	/// it probe HKLM first, then HKCU, and store the outcome.
	/// </summary>
	internal static RegistryKey GetWriteableRegistryBranch()
	{
		RegistryKey result;
		switch (Module1.yg)
		{
		case 1:
			result = Registry.LocalMachine;
			break;
		case 2:
			result = Registry.CurrentUser;
			break;
		case 3:
			result = null;
			break;
		default:
			if (Module1.CheckForWriteableKey(Registry.LocalMachine))
			{
				Module1.yg = 1;
				result = Registry.LocalMachine;
			}
			else if (Module1.CheckForWriteableKey(Registry.CurrentUser))
			{
				Module1.yg = 2;
				result = Registry.CurrentUser;
			}
			else
			{
				Module1.yg = 3;
				result = null;
			}
			break;
		}
		return result;
	}

	/// <summary>
	/// With hkcu_first set it tries HKCU and then returns whatever HKLM gives, even null. Without
	/// it, HKCU is tried only when HKLM has no such key.
	/// </summary>
	internal static RegistryKey OpenSubkeyIfDataExists(string pathname, [MarshalAs(UnmanagedType.U1)] bool hkcu_first)
	{
		RegistryKey result = null;
		if (hkcu_first)
		{
			RegistryKey userKey = Registry.CurrentUser.OpenSubKey(pathname);
			if (userKey != null)
			{
				return userKey;
			}
		}
		RegistryKey machineKey = Registry.LocalMachine.OpenSubKey(pathname);
		if (machineKey != null || hkcu_first)
		{
			result = machineKey;
		}
		else
		{
			result = Registry.CurrentUser.OpenSubKey(pathname);
		}
		return result;
	}

	/// <summary>
	/// A leading "HKLM\" or "HKCU\" picks the hive and its five characters are removed. A path
	/// without either prefix is opened under HKLM unchanged.
	/// </summary>
	internal static RegistryKey OpenSubkeyReadonly(string pathname)
	{
		string subPath = null;
		RegistryKey root = null;
		subPath = pathname;
		if (subPath.StartsWith("HKLM\\"))
		{
			root = Registry.LocalMachine;
			subPath = subPath.Substring(5);
		}
		else if (subPath.StartsWith("HKCU\\"))
		{
			root = Registry.CurrentUser;
			subPath = subPath.Substring(5);
		}
		else
		{
			root = Registry.LocalMachine;
		}
		RegistryKey result;
		if (root == null)
		{
			result = null;
		}
		else
		{
			result = root.OpenSubKey(subPath);
		}
		return result;
	}

	/// <summary>
	/// A missing key, or a stored value of -1 or 1, gives 0 for the registration nag and -1 for
	/// FNECallHome; any other value is returned as read. The key is closed before the value is
	/// checked.
	/// </summary>
	internal static long GetNagTime(OfficeVer ver, [MarshalAs(UnmanagedType.U1)] bool FNECallHome)
	{
		RegistryKey nagKey = null;
		long nagTime;
		long result;
		string valueName;
		nagKey = Module1.OpenNagSecurityKey(ver);
		if (nagKey == null)
		{
			result = ((!FNECallHome) ? 0 : (-1));
		}
		else
		{
			valueName = ((!FNECallHome) ? "RegistrationNag" : "FNECallHome");
			nagTime = Module1.GetTimeFromOpenKey(nagKey, valueName, true);
			nagKey.Close();
			if (nagTime == -1 || nagTime == 1)
			{
				result = ((!FNECallHome) ? 0 : (-1));
			}
			else
			{
				result = nagTime;
			}
		}
		return result;
	}

	/// <summary>
	/// Stores the trimmed text between &lt;keyword&gt; and &lt;/keyword&gt;, replacing any earlier
	/// entry. With keyword "code" and value "&lt;code&gt; AB &lt;/code&gt;", start becomes 0+4+2 =
	/// 6, end is 10, and Substring(6, 4) trims to "AB". If either tag is absent the dictionary is
	/// left unchanged.
	/// </summary>
	internal static void ayr(Dictionary<string, string> response, string keyword, string value)
	{
		int start;
		int end;
		start = value.IndexOf("<" + keyword + ">");
		if (start != -1)
		{
			end = value.IndexOf("</" + keyword + ">");
			if (end != -1)
			{
				start += keyword.Length + 2;
				response.Remove(keyword);
				response.Add(keyword, value.Substring(start, end - start).Trim());
			}
		}
	}

	/// <summary>
	/// Placement form: no memory is allocated and _Where is returned; the matching delete below
	/// does nothing.
	/// </summary>
	internal unsafe static void* @new(uint size, void* _Where)
	{
		void* result = _Where;
		return result;
	}

	internal unsafe static void delete(void* d, void* place)
	{
	}

	internal unsafe static void ayt(std.locale.facet* d)
	{
		bot(d);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool ayx(FNELicense* d, FNELicense* rhs)
	{
		int num;
		if (awv((std.ak*)d, (std.ak*)rhs) && awv((std.ak*)((nint)d + 28), (std.ak*)((nint)rhs + 28)))
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = (byte)num != 0;
		return result;
	}

	internal unsafe static std.ak* ayy(FNELicense* d)
	{
		std.ak* result = (std.ak*)d;
		return result;
	}

	internal unsafe static std.ak* ayz(FNELicense* d)
	{
		std.ak* result = (std.ak*)((nint)d + 28);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool azb(FNELicense* d)
	{
		bool result = *(byte*)((nint)d + 56) != 0;
		return result;
	}

	/// <summary>
	/// The tm structure is embedded at offset 60 of the record.
	/// </summary>
	internal unsafe static tm* azc(FNELicense* d)
	{
		tm* result = (tm*)((nint)d + 60);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool azd(FNELicense* d)
	{
		bool result = *(byte*)((nint)d + 57) != 0;
		return result;
	}

	internal unsafe static void azf(std.jh* d)
	{
		bbk((std.jh*)((nint)d + 104));
		bpk((std.cm*)((nint)d + 104));
	}

	internal unsafe static void azg(std.ji* d)
	{
		bca((std.ji*)((nint)d + 96));
		bpk((std.cm*)((nint)d + 96));
	}

	/// <summary>
	/// The flag at byte 0 is 1 only for default behaviour 1. Writing a zero byte at 1, 261, 264,
	/// 520 and 776 leaves each text part empty.
	/// </summary>
	internal unsafe static DosPath* azh(DosPath* d, DosPath.DefaultBehaviorType fDefaultMissingParts)
	{
		*(sbyte*)d = ((DosPath.DefaultBehaviorType)1 == fDefaultMissingParts) ? ((sbyte)1) : ((sbyte)0);
		*(sbyte*)((nint)d + 776) = 0;
		*(sbyte*)((nint)d + 520) = 0;
		*(sbyte*)((nint)d + 264) = 0;
		*(sbyte*)((nint)d + 261) = 0;
		*(sbyte*)((nint)d + 1) = 0;
		return d;
	}

	internal unsafe static void azi(DosPath* d)
	{
		*(sbyte*)((nint)d + 776) = 0;
		*(sbyte*)((nint)d + 520) = 0;
		*(sbyte*)((nint)d + 264) = 0;
		*(sbyte*)((nint)d + 261) = 0;
		*(sbyte*)((nint)d + 1) = 0;
	}

	/// <summary>
	/// Filename holds a DosPath at offset 4, which is cleared as azi does.
	/// </summary>
	internal unsafe static void azl(Filename* d)
	{
		DosPath* ptr = (DosPath*)((nint)d + 4);
		*(sbyte*)((nint)ptr + 776) = 0;
		*(sbyte*)((nint)ptr + 520) = 0;
		*(sbyte*)((nint)ptr + 264) = 0;
		*(sbyte*)((nint)ptr + 261) = 0;
		*(sbyte*)((nint)ptr + 1) = 0;
	}

	/// <summary>
	/// Each accessor here calls bab before it reads the object.
	/// </summary>
	internal unsafe static FNELicense* bag(FNEActivationHelperBase* d)
	{
		bab(d);
		FNELicense* result = (FNELicense*)((nint)d + 36);
		return result;
	}

	internal unsafe static int baj(FNEActivationHelperBase* d)
	{
		bab(d);
		std.ho* ptr = (std.ho*)((nint)d + 4);
		// Record count is (end - begin) / 96; for example 288 bytes give 3.
		int result = (*(int*)((nint)ptr + 4) - *(int*)ptr) / 96;
		return result;
	}

	internal unsafe static int bak(FNEActivationHelperBase* d)
	{
		bab(d);
		std.ho* ptr = (std.ho*)((nint)d + 20);
		int result = (*(int*)((nint)ptr + 4) - *(int*)ptr) / 96;
		return result;
	}

	/// <summary>
	/// Maps a feature name to product and level codes and returns 1, 2 or 4 for the three known
	/// names. An unknown name returns 0 and leaves prod and lev untouched.
	/// </summary>
	internal unsafe static int ban(std.ak* featureName, ProdCode* prod, LevCode* lev)
	{
		int result;
		if (awv(featureName, FNE_Feature_co_profe))
		{
			*(int*)prod = 31;
			*(int*)lev = 1;
			result = 1;
		}
		else if (awv(featureName, FNE_Feature_cd_profe))
		{
			*(int*)prod = 30;
			*(int*)lev = 1;
			result = 2;
		}
		else if (awv(featureName, FNE_Feature_cd_prime))
		{
			*(int*)prod = 0;
			*(int*)lev = 2;
			result = 4;
		}
		else
		{
			result = 0;
		}
		return result;
	}

	internal unsafe static void bar(FNEActivationHelperBase* d, std.ak* inURL)
	{
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bau(FNEActivationHelperBase* d, FNELicense* feature)
	{
		bool result = bal((std.ho*)((nint)d + 4), feature);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bav(FNEActivationHelperBase* d, std.ho* activatedLicenses, std.ak* featureName)
	{
		bool result = bam(activatedLicenses, featureName);
		return result;
	}

	internal unsafe static void bbc(std.jj* d)
	{
		bcj((std.jj*)((nint)d + 96));
		bpk((std.cm*)((nint)d + 96));
	}

	internal unsafe static std.ho* bbd(std.ho* d, std.ho* _Right)
	{
		bcq(d, _Right);
		std.ho* result = d;
		return result;
	}

	/// <summary>
	/// begin iterator: the vector's first pointer. bbf returns the end pointer from offset 4.
	/// </summary>
	internal unsafe static std.jk* bbe(std.ho* d, std.jk* e)
	{
		FNELicense* ptr = (FNELicense*)(*(int*)d);
		*(int*)e = (int)ptr;
		std.jk* result = e;
		return result;
	}

	internal unsafe static std.iz* bbe(std.ho* d, std.iz* e)
	{
		FNELicense* ptr = (FNELicense*)(*(int*)d);
		*(int*)e = (int)ptr;
		std.iz* result = e;
		return result;
	}

	internal unsafe static std.jk* bbf(std.ho* d, std.jk* e)
	{
		FNELicense* ptr = (FNELicense*)(*(int*)((nint)d + 4));
		*(int*)e = (int)ptr;
		std.jk* result = e;
		return result;
	}

	internal unsafe static std.iz* bbf(std.ho* d, std.iz* e)
	{
		FNELicense* ptr = (FNELicense*)(*(int*)((nint)d + 4));
		*(int*)e = (int)ptr;
		std.iz* result = e;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bbg(std.ho* d)
	{
		int num;
		if (*(int*)d == *(int*)((nint)d + 4))
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = (byte)num != 0;
		return result;
	}

	/// <summary>
	/// Record _Pos sits at begin + _Pos*96; callers must keep _Pos below the count.
	/// </summary>
	internal unsafe static FNELicense* bbh(std.ho* d, uint _Pos)
	{
		FNELicense* result = (FNELicense*)(*(int*)d + (int)(_Pos * 96u));
		return result;
	}

	/// <summary>
	/// The file buffer is embedded at offset 16, so its FILE pointer is at 16 + 84.
	/// </summary>
	internal unsafe static std.jl* bbl(std.jh* d)
	{
		std.jl* result = (std.jl*)((nint)d + 16);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bbm(std.jh* d)
	{
		int num;
		if (*(int*)((nint)d + 16 + 84) != 0)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = (byte)num != 0;
		return result;
	}

	/// <summary>
	/// bbo and bbp lock and unlock the FILE only when one is attached.
	/// </summary>
	internal unsafe static void bbo(std.jl* d)
	{
		if (*(int*)((nint)d + 84) != 0)
		{
			_lock_file((_iobuf*)(*(int*)((nint)d + 84)));
		}
	}

	internal unsafe static void bbp(std.jl* d)
	{
		if (*(int*)((nint)d + 84) != 0)
		{
			_unlock_file((_iobuf*)(*(int*)((nint)d + 84)));
		}
	}

	/// <summary>
	/// Puts _Meta back. The first branch steps back one byte when there is room in the buffer and
	/// the previous byte matches, or _Meta is -1. With -1 it returns 0, because eof is -1.
	/// </summary>
	internal unsafe static int bbr(std.jl* d, int _Meta)
	{
		int eof = -1;
		int result;
		if (bps((std.ce*)d) != null && bpr((std.ce*)d) < bps((std.ce*)d) && (-1 == _Meta || (byte)(*(sbyte*)((nint)bps((std.ce*)d) - 1)) == _Meta))
		{
			bqt((std.ce*)d);
			result = ((_Meta != -1) ? _Meta : ((eof == 0) ? 1 : 0));
		}
		else if (*(int*)((nint)d + 84) == 0 || -1 == _Meta)
		{
			result = -1;
		}
		else if (*(int*)((nint)d + 68) == 0 && ungetc((byte)(sbyte)_Meta, (_iobuf*)(*(int*)((nint)d + 84))) != -1)
		{
			result = _Meta;
		}
		else if ((nint)bps((std.ce*)d) != (nint)d + 72)
		{
			*(sbyte*)((nint)d + 72) = (sbyte)_Meta;
			bdb(d);
			result = _Meta;
		}
		else
		{
			result = -1;
		}
		return result;
	}

	internal unsafe static std.ce* bbw(std.jl* d, sbyte* _Buffer, long _Count)
	{
		std.ce* result;
		// A null buffer with a count of 0 asks setvbuf for mode 4 (unbuffered); any other call
		// uses mode 0. On success the pointers are rebound to the FILE through bcx.
		if (*(int*)((nint)d + 84) != 0 && setvbuf((_iobuf*)(*(int*)((nint)d + 84)), _Buffer, (_Buffer == null && 0L == _Count) ? 4 : 0, (uint)_Count) == 0)
		{
			bcx(d, (_iobuf*)(*(int*)((nint)d + 84)), (std.jl._Initfl)1);
			result = (std.ce*)d;
		}
		else
		{
			result = null;
		}
		return result;
	}

	internal unsafe static void bby(std.jl* d, std.locale* _Loc)
	{
		// When bqn returns true for the facet, offset 68 is cleared, which lets bbr use ungetc.
		// Otherwise the facet is stored and the buffer pointers are reset.
		std.cd* ptr = bdy(_Loc);
		if (bqn((std.codecvt_base*)ptr))
		{
			*(int*)((nint)d + 68) = 0;
		}
		else
		{
			*(int*)((nint)d + 68) = (int)ptr;
			bqz((std.ce*)d);
		}
	}

	internal unsafe static std.iz* bcc(std.iz* d)
	{
		*(int*)d = 0;
		return d;
	}

	internal unsafe static FNELicense* bcd(std.iz* d)
	{
		FNELicense* result = (FNELicense*)(*(int*)d);
		return result;
	}

	/// <summary>
	/// Iterators advance by one 96-byte record; bch does the same for the other iterator type.
	/// </summary>
	internal unsafe static std.iz* bce(std.iz* d)
	{
		*(int*)d = *(int*)d + 96;
		std.iz* result = d;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bcf(std.iz* d, std.iz* _Right)
	{
		int num;
		if (*(int*)d == *(int*)_Right)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		int num2;
		if ((byte)num == 0)
		{
			num2 = 1;
		}
		else
		{
			num2 = 0;
		}
		bool result = (byte)num2 != 0;
		return result;
	}

	internal unsafe static FNELicense* bcg(std.jk* d)
	{
		FNELicense* result = (FNELicense*)(*(int*)d);
		return result;
	}

	internal unsafe static std.jk* bch(std.jk* d)
	{
		*(int*)d = *(int*)d + 96;
		std.jk* result = d;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bck(std.jj* d)
	{
		int num;
		if (*(int*)((nint)d + 4 + 84) != 0)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = (byte)num != 0;
		return result;
	}

	/// <summary>
	/// Returns the character pointer chosen by the same capacity-16 rule as awv.
	/// </summary>
	internal unsafe static std.de* bcp(std.ak* d, std.de* e)
	{
		sbyte* ptr;
		if (16u <= (uint)(*(int*)((nint)d + 20)))
		{
			ptr = (sbyte*)(*(int*)d);
		}
		else
		{
			ptr = (sbyte*)d;
		}
		*(int*)e = (int)ptr;
		std.de* result = e;
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool bcu(std.jl* d)
	{
		int num;
		if (*(int*)((nint)d + 84) != 0)
		{
			num = 1;
		}
		else
		{
			num = 0;
		}
		bool result = (byte)num != 0;
		return result;
	}

	/// <summary>
	/// Returns null when no file is attached, when bcy fails or when fclose fails. bcx still runs
	/// in every case, so the FILE is detached even after a failure.
	/// </summary>
	internal unsafe static std.jl* bcw(std.jl* d)
	{
		std.jl* result = d;
		if (*(int*)((nint)d + 84) == 0)
		{
			result = null;
		}
		else
		{
			if (!bcy(d))
			{
				result = null;
			}
			if (fclose((_iobuf*)(*(int*)((nint)d + 84))) != 0)
			{
				result = null;
			}
		}
		bcx(d, null, (std.jl._Initfl)2);
		std.jl* result2 = result;
		return result2;
	}

	/// <summary>
	/// Byte 80 is set only for mode 1. With a FILE, both get and put pointers are bound to the
	/// FILE's own fields at offsets 8, 0 and 4, so reads and writes share stdio's buffer.
	/// </summary>
	internal unsafe static void bcx(std.jl* d, _iobuf* _File, std.jl._Initfl _Which)
	{
		*(sbyte*)((nint)d + 80) = (sbyte)((_Which == (std.jl._Initfl)1) ? 1 : 0);
		*(sbyte*)((nint)d + 73) = 0;
		bqz((std.ce*)d);
		if (_File != null)
		{
			sbyte** bufferBase = (sbyte**)((nint)_File + 8);
			sbyte** bufferPtr = (sbyte**)_File;
			int* getCount = (int*)((nint)_File + 4);
			int* putCount = (int*)((nint)_File + 4);
			bqz((std.ce*)d, bufferBase, bufferPtr, getCount, bufferBase, bufferPtr, putCount);
		}
		*(int*)((nint)d + 84) = (int)_File;
		*(int*)((nint)d + 76) = Module1.aby;
		*(int*)((nint)d + 68) = 0;
	}

	internal unsafe static void bcz(std.jl* d, std.cd* _Newpcvt)
	{
		if (bqn((std.codecvt_base*)_Newpcvt))
		{
			*(int*)((nint)d + 68) = 0;
		}
		else
		{
			*(int*)((nint)d + 68) = (int)_Newpcvt;
			bqz((std.ce*)d);
		}
	}

	/// <summary>
	/// When reading from the putback slot, restores the get pointers that bdb saved at 60 and 64.
	/// </summary>
	internal unsafe static void bda(std.jl* d)
	{
		if ((nint)bpr((std.ce*)d) == (nint)d + 72)
		{
			bpx((std.ce*)d, (sbyte*)(*(int*)((nint)d + 60)), (sbyte*)(*(int*)((nint)d + 64)), (sbyte*)(*(int*)((nint)d + 64)));
		}
	}

	/// <summary>
	/// Saves the real get pointers unless the slot is already active, so a second call does not
	/// overwrite them with the slot's own addresses.
	/// </summary>
	internal unsafe static void bdb(std.jl* d)
	{
		if ((nint)bpr((std.ce*)d) != (nint)d + 72)
		{
			*(int*)((nint)d + 60) = (int)bpr((std.ce*)d);
			*(int*)((nint)d + 64) = (int)bpv((std.ce*)d);
		}
		bpx((std.ce*)d, (sbyte*)((nint)d + 72), (sbyte*)((nint)d + 72), (sbyte*)((nint)d + 73));
	}
}
