using System.Runtime.InteropServices;

// The native structures that Module1 reads through byte offsets of their 32-bit layout. Each is
// empty; its size covers the offsets that the code reads.

/// <summary>
/// +4 first, +8 last, +12 end of capacity.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
internal struct VectorBase
{
}

/// <summary>
/// The vector of buckets lies at +4.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct CHash
{
}

/// <summary>
/// +0 the owning container, +4 the element pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct Iterator
{
}

/// <summary>
/// +0 the owning container, +4 the element pointer.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 8)]
internal struct ConstIterator
{
}

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct ZeroHandle
{
}

/// <summary>
/// Flags at +4, +5, +6 and +9; +12 and +16 tell whether it is active, +16 is the status code.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 20)]
internal struct CDownload
{
}

/// <summary>
/// Ready when the value at +80 is nonzero and the value at +44 equals it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 84)]
internal struct CSynapseEngine
{
}

/// <summary>
/// The crawler settings lie at +1108 to +1127.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 1128)]
internal struct CHTMLCrawler
{
}

internal struct SFlagWord
{
}

internal struct TrivialNativeValue
{
}

internal struct TrivialNativeRecord
{
}

internal struct AllocatorProxy
{
}

internal struct ContainerProxy
{
}

namespace std
{
	internal struct random_access_iterator_tag
	{
	}

	internal struct _Scalar_ptr_iterator_tag
	{
	}

	internal struct _Range_checked_iterator_tag
	{
	}

	internal struct _Undefined_move_tag
	{
	}

	internal struct _Unchanged_checked_iterator_base_type_tag
	{
	}

	/// <summary>
	/// The base of a container; MakeIterator reads a vector's first (+4) and last (+8) through it.
	/// </summary>
	internal struct _Container_base
	{
	}
}
