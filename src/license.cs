using System;
using System.Runtime.Serialization;

namespace LicenseManager
{
	/// <summary>
	/// Error codes.
	/// </summary>
	[DataContract]
	public enum ErrorCode
	{
		/// <summary>
		/// Values are explicit so the numbers stay stable when serialized.
		/// </summary>
		Unknown = 0,
		InvalidArgment = 1,
		LDKFaild = 2,
	}

	/// <summary>
	/// Key types.
	/// </summary>
	public enum HaspType
	{
		HL = 0,
		SL = 1,
	}

	/// <summary>
	/// Languages.
	/// </summary>
	public enum Language
	{
		JP = 0,
		CN = 1,
		EN = 2,
	}

	/// <summary>
	/// License types.
	/// </summary>
	public enum LicenseType
	{
		STD = 0,
		NET = 1,
	}

	/// <summary>
	/// License options.
	/// </summary>
	[Flags]
	public enum Options
	{
		/// <summary>
		/// Flag values are powers of two so they can be combined, e.g. Rental | Polykan = 3.
		/// </summary>
		None = 0,
		Rental = 1,
		Polykan = 2,
	}
}
