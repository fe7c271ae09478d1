/*
 * xUnit tests drive Module1's raw-memory routines through pinned arrays, stack locals and
 * zero-terminated ASCII buffers. They read and write struct fields at fixed byte offsets rather
 * than by name. Helpers build and read back C strings and give a vector filled storage the way its
 * owner would. Each test sets state by hand, calls a routine, and checks the returned pointer or
 * the resulting memory, so the expected values record the layout and behavior the routines keep.
 */
using System;
using System.Text;
using Xunit;

public unsafe class Module1Tests
{
	/// <summary>
	/// A zero-terminated copy of text with room for extra bytes after it.
	/// </summary>
	private static byte[] CString(string text)
	{
		// The three spare bytes stay zero: one terminates the string and the rest let routines
		// such as EnsureTrailingSlash append.
		byte[] buffer = new byte[text.Length + 3];
		Encoding.ASCII.GetBytes(text, 0, text.Length, buffer, 0);
		return buffer;
	}

	private static string Text(byte[] buffer)
	{
		// Stops at the first zero byte, which CString always supplies.
		return Encoding.ASCII.GetString(buffer, 0, Array.IndexOf(buffer, (byte)0));
	}

	private static SFlagWord** Slot(int* p, int index)
	{
		// Steps by int, so slot i is the i-th int of the pinned array viewed as a pointer slot.
		return (SFlagWord**)(p + index);
	}

	/// <summary>
	/// Gives the vector capacity slots, fills count of them with value, as its owner would, and
	/// returns its first pointer.
	/// </summary>
	private static uint* AllocateAndFill(VectorBase* vector, uint capacity, uint count, uint value)
	{
		Assert.True(Module1.AllocateVectorStorage(vector, capacity));
		// The word at offset 4 is read back as the first element pointer that
		// AllocateVectorStorage stored.
		uint* first = (uint*)(*(int*)((long)vector + 4L));
		*(int*)((long)vector + 8L) = (int)Module1.FillUIntElements(vector, first, count, &value);
		return first;
	}

	[Fact]
	public void PointerSlotRangesMoveBackwardFillAndCopy()
	{
		int[] slots = { 1, 2, 3, 0, 0, 0, 0, 0 };
		int value = 9;
		fixed (int* p = slots)
		{
			// [0,3) holding 1,2,3 moves so that it ends at slot 5, giving {1,2,1,2,3,0,0,0} and
			// returning slot 2, its new start.
			Assert.True(Module1.MoveRangeBackward(Slot(p, 0), Slot(p, 3), Slot(p, 5)) == Slot(p, 2));
			Module1.AssignValueToRange(Slot(p, 0), Slot(p, 2), (SFlagWord**)&value);
			// Copies slots 2..4 so they start at slot 5 and returns the end, slot 8.
			Assert.True(Module1.MoveRangeToEnd(null, Slot(p, 2), Slot(p, 5), Slot(p, 5)) == Slot(p, 8));
		}
		Assert.Equal(new[] { 9, 9, 1, 2, 3, 1, 2, 3 }, slots);
	}

	[Fact]
	public void UIntRangesMoveBackwardFillAndCopy()
	{
		uint[] slots = { 1, 2, 3, 0, 0, 0, 0 };
		uint value = 7;
		fixed (uint* p = slots)
		{
			// 1,2,3 move so that they end at p+4, leaving {1,1,2,3,0,0,0}, and p+1 is returned.
			Assert.True(Module1.MoveUIntRangeBackward(p, p + 3, p + 4) == p + 1);
			Module1.FillUIntNElementsChecked(p, 1, &value, default);
			// Copies slots 1..3 to p+4 onward and returns the past-the-end pointer p+7.
			Assert.True(Module1.CopyUIntRangeForward(p + 1, p + 4, p + 4) == p + 7);
		}
		Assert.Equal(new uint[] { 7, 1, 2, 3, 1, 2, 3 }, slots);
	}

	[Fact]
	public void VectorAllocatesFillsAndReleases()
	{
		VectorBase vector = default;
		// Capacity 5 and three elements, each 42.
		uint* first = AllocateAndFill(&vector, 5, 3, 42);
		Assert.Equal(3u, Module1.VectorSize(&vector));
		Assert.Equal(5u, Module1.VectorCapacity(&vector));
		Assert.Equal(42u, first[2]);
		Module1.ReleaseVectorStorage(&vector);
		Assert.Equal(0u, Module1.VectorSize(&vector));
		Assert.Equal(0u, Module1.VectorCapacity(&vector));
	}

	[Fact]
	public void VectorChecksItsState()
	{
		VectorBase* vector = stackalloc VectorBase[1];
		Iterator* iterator = stackalloc Iterator[1];
		*(int*)((long)vector + 4L) = 8;
		*(int*)((long)vector + 8L) = 4;
		// With the word at offset 4 above the word at offset 8, BeginIterator throws.
		Assert.Throws<ArgumentException>(() => { Module1.BeginIterator(vector, iterator); });
		// An oversized capacity throws instead of allocating.
		Assert.Throws<ArgumentOutOfRangeException>(() => { Module1.AllocateVectorStorage(vector, 1073741824); });
		// A zero capacity returns false and clears the word at offset 4.
		Assert.False(Module1.AllocateVectorStorage(vector, 0));
		Assert.Equal(0, *(int*)((long)vector + 4L));
	}

	[Fact]
	public void IteratorsWalkTheVector()
	{
		VectorBase vector = default;
		Iterator begin, end, made;
		uint* first = AllocateAndFill(&vector, 5, 3, 1);
		Module1.BeginIterator(&vector, &begin);
		Module1.EndIterator(&vector, &end);
		Module1.MakeIterator(&made, first + 3, (std._Container_base*)&vector);
		// End minus begin counts the three filled elements.
		Assert.Equal(3, Module1.IteratorDistance(&end, (ConstIterator*)&begin));
		Assert.True(Module1.IteratorNotEqual((ConstIterator*)&begin, (ConstIterator*)&end));
		// An iterator made at first + 3 equals end.
		Assert.True(Module1.IteratorEqual((ConstIterator*)&made, (ConstIterator*)&end));
		Module1.ReleaseVectorStorage(&vector);
	}

	[Fact]
	public void IteratorsCheckTheirVector()
	{
		VectorBase* vectors = stackalloc VectorBase[2];
		Iterator* iterators = stackalloc Iterator[2];
		std._Container_base* one = (std._Container_base*)vectors;
		// Both positions are null, but they belong to different vectors, so comparing or measuring
		// them throws.
		ConstIterator* left = (ConstIterator*)Module1.MakeIterator(iterators, null, one);
		ConstIterator* right = (ConstIterator*)Module1.MakeIterator(iterators + 1, null, (std._Container_base*)(vectors + 1));
		Assert.Throws<ArgumentException>(() => { Module1.IteratorEqual(left, right); });
		Assert.Throws<ArgumentException>(() => { Module1.ConstIteratorDistance(left, right); });
		*(int*)((long)one + 4L) = 0x1000;
		*(int*)((long)one + 8L) = 0x1010;
		// With the vector's words set to 0x1000 and 0x1010, a position above the second is
		// rejected.
		Assert.Throws<ArgumentException>(() => { Module1.MakeIterator(iterators, (uint*)0x1014, one); });
	}

	[Fact]
	public void HashTableAndStringHash()
	{
		CHash hash = default;
		// The vector lies at offset 4 inside CHash, so filling two of its slots gives two buckets.
		AllocateAndFill((VectorBase*)((long)&hash + 4L), 4, 2, 0);
		Assert.Equal(2u, Module1.CountHashBuckets(&hash));
		Module1.ClearHashTable(&hash);
		Assert.Equal(0u, Module1.CountHashBuckets(&hash));
		fixed (byte* ab = CString("ab"), seven = CString("abcdefg"))
		{
			// The constants pin the exact hash output.
			Assert.Equal(25283u, Module1.HashStringBytes((sbyte*)ab));
			Assert.Equal(1707749052u, Module1.HashStringBytes((sbyte*)seven));
		}
	}

	[Fact]
	public void DownloadState()
	{
		CDownload download = default;
		*(byte*)((long)&download + 4L) = 1;
		*(byte*)((long)&download + 9L) = 1;
		*(int*)((long)&download + 12L) = 1;
		*(int*)((long)&download + 16L) = 200;
		// Activity follows the int at offset 12, and clearing it makes the download inactive.
		Assert.True(Module1.IsDownloadActive(&download));
		Assert.Equal(200, Module1.GetDownloadStatusCode(&download));
		Assert.True(Module1.IsDownloadFlagAt4(&download));
		Assert.False(Module1.IsDownloadFlagAt5(&download));
		Assert.False(Module1.IsDownloadFlagAt6(&download));
		Assert.True(Module1.IsDownloadFlagAt9(&download));
		*(int*)((long)&download + 12L) = 0;
		Assert.False(Module1.IsDownloadActive(&download));
	}

	[Fact]
	public void EngineReadyOnlyWhenNonzeroValuesMatch()
	{
		CSynapseEngine engine = default;
		// Zero values are never ready; values that differ are not ready either; equal nonzero
		// values are.
		Assert.False(Module1.IsEngineReady(&engine));
		*(uint*)((long)&engine + 80L) = 7;
		*(uint*)((long)&engine + 44L) = 6;
		Assert.False(Module1.IsEngineReady(&engine));
		*(uint*)((long)&engine + 44L) = 7;
		Assert.True(Module1.IsEngineReady(&engine));
	}

	[Theory]
	[InlineData("http://host/dir/page.htm", "http://host/dir/")]
	[InlineData("http://host/dir", "http://host/dir/")]
	public void EnsureTrailingSlashKeepsTheDirectory(string url, string expected)
	{
		byte[] buffer = CString(url);
		fixed (byte* p = buffer)
		{
			Module1.EnsureTrailingSlash((sbyte*)p);
		}
		Assert.Equal(expected, Text(buffer));
	}

	[Theory]
	[InlineData(" a  ", "a", 3)]
	[InlineData("b  ", "b", 3)]
	[InlineData("  ab  ", "ab", 4)]
	[InlineData("ab\t\n", "ab", 4)]
	[InlineData("  ab", "ab", 2)]
	[InlineData("   ", "", 0)]
	public void TrimWhitespaceInPlace(string text, string expected, int length)
	{
		byte[] buffer = CString(text);
		// l is passed in and out; the cases show it drops by the leading whitespace only and
		// becomes 0 for all-blank text.
		int l = text.Length;
		fixed (byte* p = buffer)
		{
			Module1.TrimWhitespace((sbyte*)p, &l);
		}
		Assert.Equal(expected, Text(buffer));
		Assert.Equal(length, l);
	}

	[Theory]
	[InlineData("a.htm", true)]
	[InlineData("A.HTM", true)]
	[InlineData("a.html", false)]
	[InlineData("htm", false)]
	public void HasExtensionMatchesFromTheEnd(string name, bool expected)
	{
		// The comparison runs from the end and ignores case; a name shorter than the extension
		// never matches.
		fixed (byte* n = CString(name), e = CString(".htm"))
		{
			Assert.Equal(expected, Module1.HasExtension((sbyte*)n, (sbyte*)e));
		}
	}

	[Fact]
	public void StrchrFindsACharacter()
	{
		fixed (byte* p = CString("a/b"))
		{
			Assert.True(Module1.strchr((sbyte*)p, '/') == (sbyte*)p + 1);
			// Returns null when the character is absent.
			Assert.True(Module1.strchr((sbyte*)p, 'z') == null);
		}
	}

	[Fact]
	public void CrawlerStopSurvivesReset()
	{
		CHTMLCrawler crawler = default;
		byte* p = (byte*)&crawler;
		Module1.InitializeCrawler(&crawler, 3, 50, true, false);
		Assert.Equal(new byte[] { 1, 1, 0, 1 }, new[] { p[1108], p[1124], p[1125], p[1127] });
		Assert.Equal(3, *(int*)(p + 1116));
		Module1.SetCrawlerStopped(&crawler);
		Module1.ResetCrawler(&crawler, 10);
		// After stop and reset, only byte 1126 stays set, the int at 1116 is cleared, and the int
		// at 1120 takes the reset argument.
		Assert.Equal(new byte[] { 0, 0, 0, 1, 0 }, new[] { p[1108], p[1124], p[1125], p[1126], p[1127] });
		Assert.Equal(0, *(int*)(p + 1116));
		Assert.Equal(10, *(int*)(p + 1120));
	}

	[Fact]
	public void ZeroHandleClears()
	{
		ZeroHandle handle;
		*(int*)&handle = 5;
		// Clears the first int of the handle.
		Module1.ZeroHandle(&handle);
		Assert.Equal(0, *(int*)&handle);
	}
}
