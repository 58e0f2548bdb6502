/*
 * Implements small helpers that read and write 32-bit native structures through fixed byte
 * offsets. They cover time value arithmetic, a socket read set, version and metering decoding, and
 * the allocation, sizing and copying routines behind narrow and wide strings and a vector of
 * 12-byte change_t records. Allocation runs through AllocateBytes and DeallocateBytes, which must
 * see the same element count and size so that a block of 4096 bytes or more is recognised as
 * 32-byte aligned and its stored raw address is recovered. Vector-like types keep first, last and
 * end-of-storage pointers at offsets 0, 4 and 8, and strings keep size at 16 and capacity at 20,
 * with a small inline buffer at 0. Library callbacks either set integer flags in a browse or
 * device context or route messages to a Device by MAC.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using ManagedDanteLib;
using std;

internal partial class Module1
{
	internal static unsafe uint aud_error_get_last()
	{
		// Reads the last system error code and maps it to the aud error space in one step, so
		// callers get an aud code rather than a raw system value.
		return aud_error_from_system_error( aud_system_error_get_last());
	}

	/// <summary>
	/// A timeval is read here as two 32-bit ints, with seconds at offset 0 and microseconds at
	/// offset 4. The result's sign orders the two values: seconds decide first, and microseconds
	/// only break a tie. For example, {5,100} against {5,40} gives 60, while {6,0} against
	/// {5,999999} gives 1.
	/// </summary>
	internal static unsafe int aud_utime_compare(timeval* at1, timeval* at2)
	{
		int sec = *(int*)at1;
		int tv_sec = *(int*)at2;
		if (sec != tv_sec)
		{
			return sec - tv_sec;
		}
		int tv_usec = *(int*)((byte*)at1 + 4);
		int tv_usec2 = *(int*)((byte*)at2 + 4);
		return tv_usec - tv_usec2;
	}

	/// <summary>
	/// Zeroes only the three count words and leaves the socket arrays as they are. Offset 0 is a
	/// running counter, offset 4 is the read set's count, and offset 4104 lies just past a
	/// 1024-entry socket array that starts at 8, where the next count word sits.
	/// </summary>
	internal static unsafe void dante_sockets_clear(dante_sockets* sockets)
	{
		*(uint*)sockets = 0u;
		*(uint*)((byte*)sockets + 4) = 0u;
		*(uint*)((byte*)sockets + 4104) = 0u;
	}

	/// <summary>
	/// _N counts two-byte chars, so it is doubled to get bytes. For example, 5 chars move 10 bytes.
	/// Because memmove is used, overlapping ranges are allowed.
	/// </summary>
	internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
	{
		memmove(_S1, _S2, _N << 1);
		return _S1;
	}

	internal static unsafe void DestroyExceptionPtr(std.exception_ptr* self)
	{
		__ExceptionPtrDestroy(self);
	}

	[SpecialName]
	internal static unsafe std.exception_ptr* AssignExceptionPtr(std.exception_ptr* self, std.exception_ptr* _Rhs)
	{
		__ExceptionPtrCopy(self, _Rhs);
		return self;
	}

	/// <summary>
	/// Placement form: it allocates nothing, ignores _Size and hands back the caller's storage so
	/// that an object can be built in place.
	/// </summary>
	internal static unsafe void* @new(uint _Size, void* _Where)
	{
		return _Where;
	}

	/// <summary>
	/// A zero count skips memmove entirely and still returns the destination.
	/// </summary>
	internal static unsafe char* CopyWideChars(char* _First1, char* _First2, uint _Count)
	{
		if (0u < _Count)
		{
			memmove(_First1, _First2, _Count << 1);
		}
		return _First1;
	}

	internal static unsafe void AssignWideChar(char* _Left, char* _Right)
	{
		*(short*)_Left = *(short*)_Right;
	}

	internal static unsafe sbyte* CopyChars(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		if (0u < _Count)
		{
			memmove(_First1, _First2, _Count);
		}
		return _First1;
	}

	internal static unsafe void AssignChar(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Zeroes the first word and ignores other, so nothing is carried over from the source
	/// container.
	/// </summary>
	[SpecialName]
	internal static unsafe std._Container_base12* ConstructFrom(std._Container_base12* self, std._Container_base12* other)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Copies the parent's first word into the iterator. A null parent leaves the iterator
	/// unchanged.
	/// </summary>
	internal static unsafe void AdoptContainer(std._Iterator_base12* self, std._Container_base12* _Parent)
	{
		if (_Parent != null)
		{
			*(int*)self = *(int*)_Parent;
		}
	}

	/// <summary>
	/// Returns null for a zero count. The division check calls ayu when _Count * _Sz would exceed
	/// uint range, and _Sz must be nonzero for that division. Every Allocate in this file passes
	/// true for _Try_aligned_allocation.
	/// </summary>
	internal static unsafe void* AllocateBytes(uint _Count, uint _Sz, [MarshalAs(UnmanagedType.U1)] bool _Try_aligned_allocation)
	{
		if (_Count == 0u)
		{
			return null;
		}
		if (uint.MaxValue / _Sz < _Count)
		{
			ayu();
		}
		uint num = _Count * _Sz;
		// Blocks of 4096 bytes or more are over-allocated by 35 bytes. That is room to round up to
		// 32 and still keep 4 bytes for the raw block address just below the aligned pointer.
		if (_Try_aligned_allocation && num >= 4096u)
		{
			uint paddedSize = num + 35u;
			if (paddedSize <= num)
			{
				ayu();
			}
			void* block = @new(paddedSize);
			if (block == null)
			{
				_invalid_parameter_noinfo_noreturn();
			}
			// Rounds up to a multiple of 32 and stores the raw address at aligned - 4. For
			// example, raw 0x1000 gives 0x1020 with a gap of 32, and raw 0x101C gives 0x1020 with
			// a gap of 4. The gap therefore always falls in 4..35, which is what DeallocateBytes
			// checks. Addresses are handled as 32-bit values.
			void* aligned = (void*)(((uint)block + 35u) & 0xFFFFFFE0u);
			*(uint*)((byte*)aligned - 4) = (uint)block;
			return aligned;
		}
		void* result = @new(num);
		if (result == null)
		{
			_invalid_parameter_noinfo_noreturn();
		}
		return result;
	}

	/// <summary>
	/// Must receive the same _Count and _Sz that were passed to AllocateBytes, so that the
	/// 4096-byte test picks the same path and the aligned pointer is turned back into its raw block
	/// before delete.
	/// </summary>
	internal static unsafe void DeallocateBytes(void* _Ptr, uint _Count, uint _Sz)
	{
		if (_Count > uint.MaxValue / _Sz)
		{
			_invalid_parameter_noinfo_noreturn();
		}
		if (_Count * _Sz >= 4096u)
		{
			// The block is validated before it is trusted: the pointer must be 32-aligned, the
			// stored raw address must lie below it, and the distance must be 4..35 bytes, matching
			// how AllocateBytes built it.
			if (((uint)_Ptr & 0x1Fu) != 0)
			{
				_invalid_parameter_noinfo_noreturn();
			}
			uint rawBlock = *(uint*)((byte*)_Ptr - 4);
			if (rawBlock >= (uint)_Ptr)
			{
				_invalid_parameter_noinfo_noreturn();
			}
			uint gap = (uint)_Ptr - rawBlock;
			if (4u > gap)
			{
				_invalid_parameter_noinfo_noreturn();
			}
			if (gap > 35u)
			{
				_invalid_parameter_noinfo_noreturn();
			}
			_Ptr = (void*)rawBlock;
		}
		delete(_Ptr);
	}

	[SpecialName]
	internal static unsafe std.ca* ConstructFrom(std.ca* self, std.ca* other)
	{
		return self;
	}

	/// <summary>
	/// Returns the held pointer and nulls the field. After this the holder no longer refers to the
	/// buffer, and a later FreeBuffer call passes null to ayt.
	/// </summary>
	internal static unsafe sbyte* ReleaseBuffer(msclr.interop.details.cz* self)
	{
		sbyte* ptr = *(sbyte**)self;
		*(sbyte**)self = null;
		return ptr;
	}

	internal static unsafe sbyte* GetBufferPointer(msclr.interop.details.cz* self)
	{
		return *(sbyte**)self;
	}

	internal static unsafe void FreeBuffer(msclr.interop.details.cz* self)
	{
		ayt(*(sbyte**)self);
	}

	/// <summary>
	/// Stores the result of ayr(_size) in the holder's first field, with no check of that result
	/// here.
	/// </summary>
	internal static unsafe msclr.interop.details.cz* AllocateBuffer(msclr.interop.details.cz* self, uint _size)
	{
		*(sbyte**)self = (sbyte*)ayr(_size);
		return self;
	}

	/// <summary>
	/// Moves the last pointer back by one 12-byte element. No element cleanup runs and capacity is
	/// unchanged, so the caller must know the vector is non-empty.
	/// </summary>
	internal static unsafe void VectorDecrementLast(std.dg* self)
	{
		*(int*)((byte*)self + 4) = *(int*)((byte*)self + 4) + -12;
	}

	internal static unsafe uint VectorSize(std.dg* self)
	{
		// Size is (last - first) / 12. For example, pointers 36 bytes apart give 3 elements.
		return (uint)((*(int*)((byte*)self + 4) - *(int*)self) / 12);
	}

	internal static unsafe void NoOpDestroy(std.ee* self)
	{
	}

	internal static unsafe void NoOpDestroy(std.ef* self)
	{
	}

	internal static unsafe void NoOpDestroy(std.ei* self)
	{
	}

	internal static unsafe void NoOpDestroy(std.ej* self)
	{
	}

	internal static unsafe void NoOpDestroy(std.em* self)
	{
	}

	internal static unsafe void NoOpDestroy(std.en* self)
	{
	}

	internal static unsafe void NoOpDestroy(std.em._Bxty* self)
	{
	}

	/// <summary>
	/// For this string layout, size sits at offset 16 and capacity at offset 20, while offset 0
	/// holds either the inline chars or the heap pointer.
	/// </summary>
	internal static unsafe uint* GetMySize(std.ee* self)
	{
		return (uint*)((byte*)self + 16);
	}

	internal static unsafe std.eo* GetFirst(std.ee* self)
	{
		// Returns self reinterpreted. GetSecond for the same type also returns self, so both parts
		// share the start address.
		return (std.eo*)self;
	}

	/// <summary>
	/// On std.eq, offset 0 is first, 4 is last and 8 is end of storage, the same three-pointer
	/// layout that std.dg uses.
	/// </summary>
	internal static unsafe change_t** GetLast(std.eq* self)
	{
		return (change_t**)((byte*)self + 4);
	}

	internal static unsafe change_t** GetLastConst(std.eq* self)
	{
		return (change_t**)((byte*)self + 4);
	}

	internal static unsafe change_t** GetFirstElement(std.eq* self)
	{
		return (change_t**)self;
	}

	internal static unsafe change_t** GetFirstElementConst(std.eq* self)
	{
		return (change_t**)self;
	}

	internal static unsafe std.er* GetFirst(std.eq* self)
	{
		return (std.er*)self;
	}

	internal static unsafe void NoOpDestroy(std.en._Bxty* self)
	{
	}

	/// <summary>
	/// Always picks other, so the copy takes the source's allocator; self and nil are ignored.
	/// </summary>
	internal static unsafe std.et* SelectAllocator(std.et* self, std.et* other, std._Nil nil)
	{
		return other;
	}

	internal static unsafe uint* GetMySize(std.ef* self)
	{
		return (uint*)((byte*)self + 16);
	}

	internal static unsafe std.et* GetFirst(std.ef* self)
	{
		return (std.et*)self;
	}

	internal static unsafe std.et* GetFirstConst(std.ef* self)
	{
		return (std.et*)self;
	}

	internal static unsafe std.eo* GetFirst(std.ei* self)
	{
		return (std.eo*)self;
	}

	internal static unsafe void Deallocate(std.eo* self, char* _Ptr, uint _Count)
	{
		// Frees wide-char storage with an element size of 2, matching Allocate(std.eo*), which
		// also uses size 2.
		DeallocateBytes(_Ptr, _Count, 2u);
	}

	internal static unsafe std.eo* SelectAllocator(std.eo* self, std.eo* other, std._Nil nil)
	{
		return other;
	}

	internal static unsafe uint* GetMyRes(std.ee* self)
	{
		return (uint*)((byte*)self + 20);
	}

	internal static unsafe uint* GetMySizeConst(std.ee* self)
	{
		return (uint*)((byte*)self + 16);
	}

	internal static unsafe std.em._Bxty* GetBuffer(std.ee* self)
	{
		return (std.em._Bxty*)self;
	}

	internal static unsafe std.em* GetSecond(std.ee* self)
	{
		return (std.em*)self;
	}

	internal static unsafe std.em* GetSecondConst(std.ee* self)
	{
		return (std.em*)self;
	}

	internal static unsafe std.eo* GetFirstConst(std.ee* self)
	{
		return (std.eo*)self;
	}

	internal static unsafe std.er* GetFirst(std.fb* self)
	{
		return (std.er*)self;
	}

	internal static unsafe std.fc* GetSecond(std.eq* self)
	{
		return (std.fc*)self;
	}

	internal static unsafe std.fc* GetSecondConst(std.eq* self)
	{
		return (std.fc*)self;
	}

	internal static unsafe std.et* GetFirst(std.ej* self)
	{
		return (std.et*)self;
	}

	internal static unsafe std.et* GetFirstConst(std.ej* self)
	{
		return (std.et*)self;
	}

	internal static unsafe std.fe* ConstructFrom(std.fe* self, std.fe* _Al)
	{
		return self;
	}

	internal static unsafe void Deallocate(std.et* self, sbyte* _Ptr, uint _Count)
	{
		DeallocateBytes(_Ptr, _Count, 1u);
	}

	internal static unsafe uint* GetMyRes(std.ef* self)
	{
		return (uint*)((byte*)self + 20);
	}

	internal static unsafe uint* GetMySizeConst(std.ef* self)
	{
		return (uint*)((byte*)self + 16);
	}

	internal static unsafe std.en._Bxty* GetBuffer(std.ef* self)
	{
		return (std.en._Bxty*)self;
	}

	internal static unsafe std.en* GetSecond(std.ef* self)
	{
		return (std.en*)self;
	}

	internal static unsafe std.en* GetSecondConst(std.ef* self)
	{
		return (std.en*)self;
	}

	/// <summary>
	/// Writes the new size, then puts a null char at index _Newsize in whichever buffer is active.
	/// A capacity of 8 or more at offset 20 means the chars live behind the heap pointer at 0;
	/// otherwise they live inline at 0. For example, capacity 7 writes inline and capacity 15
	/// writes through the pointer. _Newsize must not exceed the capacity.
	/// </summary>
	internal static unsafe void SetWideStringSize(std.cp* self, uint _Newsize)
	{
		*(uint*)((byte*)self + 16) = _Newsize;
		char* buffer;
		if (8u <= *(uint*)((byte*)self + 20))
		{
			buffer = *(char**)self;
		}
		else
		{
			buffer = (char*)self;
		}
		buffer[_Newsize] = '\0';
	}

	/// <summary>
	/// Returns the smaller of _Size and the chars left after _Off. For example, size 10 with _Off 4
	/// and _Size 100 gives 6. _Off must not exceed the size, or the subtraction wraps.
	/// </summary>
	internal static unsafe uint ClampCount(std.cb* self, uint _Off, uint _Size)
	{
		uint num = *(uint*)((byte*)self + 16) - _Off;
		return (_Size <= num) ? _Size : num;
	}

	internal static unsafe std.em* GetSecond(std.ei* self)
	{
		return (std.em*)self;
	}

	internal static unsafe std.em* GetSecondConst(std.ei* self)
	{
		return (std.em*)self;
	}

	internal static unsafe std.eo* GetFirstConst(std.ei* self)
	{
		return (std.eo*)self;
	}

	internal static unsafe std.ff* ConstructFrom(std.ff* self, std.ff* _Al)
	{
		return self;
	}

	internal static unsafe std.fc* GetSecond(std.fb* self)
	{
		return (std.fc*)self;
	}

	internal static unsafe std.fc* GetSecondConst(std.fb* self)
	{
		return (std.fc*)self;
	}

	internal static unsafe std.en* GetSecond(std.ej* self)
	{
		return (std.en*)self;
	}

	internal static unsafe std.en* GetSecondConst(std.ej* self)
	{
		return (std.en*)self;
	}

	internal static unsafe uint ClampCount(std.cp* self, uint _Off, uint _Size)
	{
		uint num = *(uint*)((byte*)self + 16) - _Off;
		return (_Size <= num) ? _Size : num;
	}

	internal static unsafe uint MaxSize(std.cp* self)
	{
		// One less than the 2147483647 two-byte chars that the wide allocator allows, the largest
		// count whose byte size passes AllocateBytes's overflow check.
		return 2147483646u;
	}

	internal static unsafe uint MaxSize(std.cb* self)
	{
		// One less than the narrow allocator's uint.MaxValue limit.
		return 4294967294u;
	}

	internal static unsafe void Deallocate(std.ff* self, char* _Ptr, uint _Count)
	{
		DeallocateBytes(_Ptr, _Count, 2u);
	}

	[SpecialName]
	internal static unsafe std.ff* Assign(std.ff* self, std.ff* other)
	{
		// Returns self without copying anything from other.
		return self;
	}

	internal static unsafe void Deallocate(std.fe* self, sbyte* _Ptr, uint _Count)
	{
		DeallocateBytes(_Ptr, _Count, 1u);
	}

	[SpecialName]
	internal static unsafe std.fe* Assign(std.fe* self, std.fe* other)
	{
		return self;
	}

	internal static unsafe uint MaxSize(std.eo* self, std._Nil nil)
	{
		return 2147483647u;
	}

	internal static unsafe char* Allocate(std.eo* self, uint _Count)
	{
		// Two-byte elements with aligned allocation requested, so requests of 2048 chars or more
		// take the 32-byte-aligned path.
		return (char*)AllocateBytes(_Count, 2u, true);
	}

	internal static unsafe uint MaxSize(std.et* self, std._Nil nil)
	{
		return uint.MaxValue;
	}

	internal static unsafe sbyte* Allocate(std.et* self, uint _Count)
	{
		return (sbyte*)AllocateBytes(_Count, 1u, true);
	}

	internal static unsafe uint MaxSize(std.ff* _Al)
	{
		return 2147483647u;
	}

	internal static unsafe uint MaxSize(std.fe* _Al)
	{
		return uint.MaxValue;
	}

	internal static unsafe char* Allocate(std.ff* self, uint _Count)
	{
		return (char*)AllocateBytes(_Count, 2u, true);
	}

	internal static unsafe sbyte* Allocate(std.fe* self, uint _Count)
	{
		return (sbyte*)AllocateBytes(_Count, 1u, true);
	}

	internal static unsafe uint MaxSizeConst(std.ff* self)
	{
		return 2147483647u;
	}

	internal static unsafe uint MaxSizeConst(std.fe* self)
	{
		return uint.MaxValue;
	}

	/// <summary>
	/// Has an empty body, so calling it has no effect.
	/// </summary>
	internal static void ModuleStartup()
	{
	}

	internal static unsafe change_t* AddressOf(change_t* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Does nothing, so change_t elements are released only when their storage is freed.
	/// </summary>
	internal static unsafe void Destroy(std.er* self, change_t* _Ptr)
	{
	}

	internal static unsafe std.eo* Forward(std.eo* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.et* Forward(std.et* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.et* ConstructFrom(std.et* self, std.fe* _Right)
	{
		return self;
	}

	internal static unsafe char** AddressOf(char** _Val)
	{
		return _Val;
	}

	internal static unsafe void Destroy(std.eo* self, char** _Ptr)
	{
	}

	internal static unsafe char* Unfancy(char* _Ptr)
	{
		return _Ptr;
	}

	/// <summary>
	/// Copies the pointer value into *_Ptr only when _Ptr is non-null; a null destination is
	/// skipped silently.
	/// </summary>
	internal static unsafe void Construct(std.eo* self, char** _Ptr, char** other)
	{
		if (_Ptr != null)
		{
			*_Ptr = *other;
		}
	}

	internal static unsafe sbyte** AddressOf(sbyte** _Val)
	{
		return _Val;
	}

	internal static unsafe void Destroy(std.et* self, sbyte** _Ptr)
	{
	}

	internal static unsafe sbyte* Unfancy(sbyte* _Ptr)
	{
		return _Ptr;
	}

	internal static unsafe void Construct(std.et* self, sbyte** _Ptr, sbyte** other)
	{
		if (_Ptr != null)
		{
			*_Ptr = *other;
		}
	}

	internal static unsafe std.eo* ConstructFrom(std.eo* self, std.ff* _Right)
	{
		return self;
	}

	internal static unsafe std.em._Bxty* Identity(std.em._Bxty* self)
	{
		return self;
	}

	internal static unsafe std.en._Bxty* Identity(std.en._Bxty* self)
	{
		return self;
	}

	internal static unsafe void Destroy(std.fw* _Al, change_t* _Ptr)
	{
	}

	internal static unsafe std.eo* Move(std.eo* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.et* Move(std.et* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.fe* Forward(std.fe* _Arg)
	{
		return _Arg;
	}

	internal static unsafe void Destroy(std.ff* _Al, char** _Ptr)
	{
	}

	internal static unsafe char** Forward(char** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void Construct(std.ff* _Al, char** _Ptr, char** _Other_val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Other_val;
		}
	}

	internal static unsafe void Destroy(std.fe* _Al, sbyte** _Ptr)
	{
	}

	internal static unsafe sbyte** Forward(sbyte** _Arg)
	{
		return _Arg;
	}

	internal static unsafe void Construct(std.fe* _Al, sbyte** _Ptr, sbyte** _Other_val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Other_val;
		}
	}

	internal static unsafe std.ff* Forward(std.ff* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.eo* ConstructFrom(std.eo* self, std.eo* _Right)
	{
		return self;
	}

	internal static unsafe std.et* ConstructFrom(std.et* self, std.et* _Right)
	{
		return self;
	}

	internal static unsafe void DestroyElement(std.fw* self, change_t* _Ptr)
	{
	}

	internal static unsafe void DestroyElement(std.ff* self, char** _Ptr)
	{
	}

	internal static unsafe void ConstructElement(std.ff* self, char** _Ptr, char** _Other_val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Other_val;
		}
	}

	internal static unsafe void DestroyElement(std.fe* self, sbyte** _Ptr)
	{
	}

	internal static unsafe void ConstructElement(std.fe* self, sbyte** _Ptr, sbyte** _Other_val)
	{
		if (_Ptr != null)
		{
			*_Ptr = *_Other_val;
		}
	}

	/// <summary>
	/// Subtracts sub from at in place and always returns 0. While at's microseconds are below
	/// sub's, it borrows one second as 1000000 microseconds. For example, at {3,200} minus {1,500}
	/// becomes {2,1000200}, then {1,999700}.
	/// </summary>
	internal static unsafe uint aud_utime_sub(timeval* at, timeval* sub)
	{
		int* atSec = (int*)at;
		int* atUsec = (int*)((byte*)at + 4);
		int* subSec = (int*)sub;
		int* subUsec = (int*)((byte*)sub + 4);
		int seconds;
		int microseconds;
		int tv_usec = *atUsec;
		if (tv_usec < *subUsec)
		{
			microseconds = tv_usec;
			seconds = *atSec;
			do
			{
				microseconds += 1000000;
				*atUsec = microseconds;
				seconds--;
				*atSec = seconds;
			}
			while (microseconds < *subUsec);
		}
		*atUsec -= *subUsec;
		*atSec -= *subSec;
		return 0u;
	}

	/// <summary>
	/// Splits value into 8, 8 and 16 bits: the top byte goes to offset 0, the next byte to offset 1
	/// and the low 16 bits to offset 2. For example, 0x03020010 gives 3, 2 and 16. A null
	/// version_ptr writes nothing.
	/// </summary>
	internal static unsafe void dante_version_from_uint32_8_8_16(uint value, dante_version* version_ptr)
	{
		if (version_ptr != null)
		{
			*(sbyte*)version_ptr = (sbyte)((int)value >> 24);
			*(sbyte*)((int)version_ptr + 1) = (sbyte)((int)value >> 16);
			*(ushort*)((int)version_ptr + 2) = (ushort)value;
		}
	}

	/// <summary>
	/// Acts only when __WSAFDIsSet reports the socket missing from the read set at offset 4. It
	/// then scans the array at 8, and appends and bumps the set's count only when the socket is
	/// absent and fewer than 1024 are stored. The word at offset 0 is incremented for each such
	/// call, even when the array has no room.
	/// </summary>
	internal static unsafe void dante_sockets_add_read(dante_sockets* sockets, uint s)
	{
		fd_set* readSet = (fd_set*)((byte*)sockets + 4);
		if (__WSAFDIsSet(s, readSet) == 0)
		{
			uint* fdCount = (uint*)readSet;
			uint* fdArray = (uint*)((byte*)sockets + 8);
			uint num = 0u;
			uint fd_count = *fdCount;
			while (num < fd_count && fdArray[num] != s)
			{
				num++;
			}
			if (num == fd_count && fd_count < 1024u)
			{
				fdArray[num] = s;
				*fdCount = fd_count + 1u;
			}
			*(uint*)sockets += 1u;
		}
	}

	/// <summary>
	/// Compares the two ids byte by byte over 8 bytes. It returns 1 only if all match and returns 0
	/// at the first difference.
	/// </summary>
	internal static unsafe uint conmon_vendor_id_equals(conmon_vendor_id_t* id1, conmon_vendor_id_t* id2)
	{
		byte* ptr = (byte*)id1;
		byte* ptr2 = (byte*)id2;
		for (uint num = 0u; num < 8u; num++)
		{
			if (ptr[num] != ptr2[num])
			{
				return 0u;
			}
		}
		return 1u;
	}

	/// <summary>
	/// Reads the 32-bit int at offset 4 and keeps its low 16 bits.
	/// </summary>
	internal static unsafe short conmon_audinate_id_value32_to_int16(conmon_audinate_id_value32* value)
	{
		return (short)(*(int*)((int)value + 4));
	}

	internal static float conmon_metering_message_peak_to_float(byte peak)
	{
		// The byte wrap makes peak 0 become 255, so only peaks 1..253 take this branch. Each step
		// of 1 is worth -0.5: peak 1 gives 0 and peak 21 gives -10. Peaks 0, 254 and 255 return 0.
		if (((peak - 1) & 0xFF) <= 252)
		{
			return -((float)(peak - 1) * 0.5f);
		}
		return 0f;
	}

	internal static unsafe void dapi_utils_ddh_event_print_changes(ddh_changes* ev)
	{
		dapi_utils_print_domain_changes(ev);
	}

	/// <summary>
	/// Treats a null pointer or zero in both fields as no timeout and returns null. Any nonzero
	/// field lets abs_time pass through.
	/// </summary>
	internal static unsafe timeval* NormalizeTimeout(timeval* abs_time)
	{
		if (abs_time != null && (*(int*)abs_time == 0 && *(int*)((byte*)abs_time + 4) == 0))
		{
			return null;
		}
		return abs_time;
	}

	internal static unsafe uint conmon_example_sleep(timeval* at)
	{
		if (at != null)
		{
			int sec = *(int*)at;
			int usec = *(int*)((byte*)at + 4);
			if (sec >= 0 && usec >= 0)
			{
				// Rounds microseconds up to whole milliseconds and adds the seconds. For example,
				// {2,1500} sleeps 2002 ms. The alertable SleepEx returns 0 when the full time
				// elapsed, and a nonzero return is mapped through aud_error_from_system_error.
				uint num = SleepEx((uint)((usec + 999) / 1000 + sec * 1000), 1);
				return (num != 0) ? aud_error_from_system_error(num) : 0u;
			}
		}
		// Reached for a null pointer or a negative field, with no sleep.
		return 3u;
	}

	internal static unsafe void OrphanAll(std._Container_base0* self)
	{
	}

	/// <summary>
	/// Empty callbacks: the request result is accepted and ignored.
	/// </summary>
	internal static unsafe void ClientResultCallback1(conmon_client* client, void* request_id, uint result)
	{
	}

	internal static unsafe void ClientResultCallback2(conmon_client* client, void* request_id, uint result)
	{
	}

	internal static unsafe void ClientResultCallback3(conmon_client* client, void* request_id, uint result)
	{
	}

	internal static unsafe void ClientResultCallback4(conmon_client* client, void* request_id, uint result)
	{
	}

	internal static unsafe void ClientResultCallback5(conmon_client* client, void* request_id, uint result)
	{
	}

	/// <summary>
	/// Hands a unit's message to the Device of that unit, found in DanteManager.DevicesByMac by
	/// the MAC in the head's instance id.
	/// </summary>
	internal static unsafe void ClientMessageCallback(conmon_client* client, conmon_message_head* head, conmon_message_body_t* body)
	{
		dante_instance_id instance;
		conmon_message_head_get_instance_id(head, &instance);
		Device device;
		// Messages whose MAC has no entry in DevicesByMac are dropped with no error.
		if (DanteManager.DevicesByMac.TryGetValue(DanteManager.Mac(&instance), out device))
		{
			device.ConMonMessage(head, body);
		}
	}

	/// <summary>
	/// Only raises an int flag at offset 196 of the browse context and does no other work inside
	/// the callback. The sibling callbacks below use offsets 200 and 216 in the same way.
	/// </summary>
	internal static unsafe void OnBrowseChanged(db_browse* browse)
	{
		*(int*)((int)db_browse_get_context(browse) + 196) = 1;
	}

	internal static unsafe void OnBrowseNetworksChanged(db_browse* browse)
	{
		*(int*)((int)db_browse_get_context(browse) + 200) = 1;
	}

	internal static unsafe void OnDevicesChanged(dr_devices* devices)
	{
		*(int*)((int)dr_devices_get_context(devices) + 216) = 1;
	}

	internal static unsafe void OnClientNetworksChanged(conmon_client* client)
	{
		// Queries the client's networks and discards the result.
		conmon_client_get_networks(client);
	}

	internal static unsafe db_browse_context_t* InitChangeList(db_browse_context_t* self)
	{
		// The change list is a three-pointer vector embedded at offset 204 of the context. Zeroing
		// first, last and end gives an empty list with no storage.
		std.dg* changes = (std.dg*)((byte*)self + 204);
		*(int*)changes = 0;
		*(int*)((byte*)changes + 4) = 0;
		*(int*)((byte*)changes + 8) = 0;
		return self;
	}

	internal static unsafe void VectorDestroy(std.dg* self)
	{
		VectorTidy(self);
	}

	internal static unsafe std.dg* VectorInit(std.dg* self)
	{
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
		return self;
	}

	internal static unsafe change_t** GetEnd(std.eq* self)
	{
		return (change_t**)((byte*)self + 8);
	}

	internal static unsafe std.eq* PairInit(std.eq* self)
	{
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
		return self;
	}

	internal static unsafe void OrphanRange(std.dg* self, change_t* first, change_t* last)
	{
	}

	internal static unsafe void VectorTidy(std.dg* self)
	{
		// A null first pointer means there is no storage, so nothing is freed.
		change_t* first = *(change_t**)self;
		if (first != null)
		{
			// Passes the capacity, (end - first) / 12, not the size. This is the count the storage
			// was allocated with, which keeps DeallocateBytes on the same aligned or plain path.
			// All three pointers are then zeroed, leaving an empty vector.
			DeallocateBytes(first, (uint)((*(int*)((byte*)self + 8) - *(int*)self) / 12), 12u);
			*(int*)self = 0;
			*(int*)((byte*)self + 4) = 0;
			*(int*)((byte*)self + 8) = 0;
		}
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool VectorInRange(std.dg* self, change_t* _Ptr)
	{
		// Uses a half-open test against first and last with unsigned 32-bit compares: first counts
		// as inside, last does not.
		uint address = (uint)_Ptr;
		return address < *(uint*)((byte*)self + 4) && *(uint*)self <= address;
	}

	internal static unsafe void Deallocate(std.er* self, change_t* _Ptr, uint _Count)
	{
		DeallocateBytes(_Ptr, _Count, 12u);
	}

	internal static unsafe void NoOpDestroy(std.eq* self)
	{
	}

	/// <summary>
	/// Grows capacity by half, but never to less than _Count. Example: capacity 10 with _Count 11
	/// gives 15. If 1.5x would pass 357913941, the maximum 12-byte element count, grown is 0 and
	/// _Count is used as is.
	/// </summary>
	internal static unsafe uint CalculateGrowth(std.dg* self, uint _Count)
	{
		uint capacity = (uint)((*(int*)((byte*)self + 8) - *(int*)self) / 12);
		uint half = capacity >> 1;
		uint grown = ((357913941u - half >= capacity) ? (capacity + half) : 0u);
		return (grown >= _Count) ? grown : _Count;
	}

	internal static unsafe void DestroyRange(std.dg* self, change_t* _First, change_t* _Last)
	{
	}

	internal static unsafe uint MaxSize(std.dg* self)
	{
		return 357913941u;
	}

	internal static unsafe uint UnusedCapacity(std.dg* self)
	{
		// Spare slots are (end - last) / 12. For example, end 24 bytes past last gives 2.
		return (uint)((*(int*)((byte*)self + 8) - *(int*)((byte*)self + 4)) / 12);
	}

	internal static unsafe uint MaxSize(std.er* self, std._Nil nil)
	{
		return 357913941u;
	}

	internal static unsafe change_t* Allocate(std.er* self, uint _Count)
	{
		return (change_t*)AllocateBytes(_Count, 12u, true);
	}

	internal static unsafe change_t** GetEndConst(std.eq* self)
	{
		return (change_t**)((byte*)self + 8);
	}

	internal static unsafe std.er* GetFirstConst(std.eq* self)
	{
		return (std.er*)self;
	}

	internal static unsafe uint Capacity(std.dg* self)
	{
		return (uint)((*(int*)((byte*)self + 8) - *(int*)self) / 12);
	}

	internal static unsafe void Deallocate(std.fw* self, change_t* _Ptr, uint _Count)
	{
		DeallocateBytes(_Ptr, _Count, 12u);
	}

	internal static unsafe std.er* GetFirstConst(std.fb* self)
	{
		return (std.er*)self;
	}

	internal static unsafe uint MaxSize(std.fw* _Al)
	{
		return 357913941u;
	}

	internal static unsafe change_t* Allocate(std.fw* self, uint _Count)
	{
		return (change_t*)AllocateBytes(_Count, 12u, true);
	}

	internal static unsafe uint MaxSizeConst(std.fw* self)
	{
		return 357913941u;
	}

	internal static unsafe change_t* Move(change_t* _Val)
	{
		return _Val;
	}

	internal static unsafe std.fb* PairInit(std.fb* self, std._Zero_then_variadic_args_t tag)
	{
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
		return self;
	}

	internal static unsafe change_t* MoveElements(std.dg* self, change_t* _First, change_t* _Last, change_t* _Ptr)
	{
		// The byte count comes straight from the pointer difference, and memmove copies the
		// records bitwise without running any per-element code. The return value is the end of the
		// copied range in the destination. The copy helpers below work the same way.
		uint num = (uint)((int)_Last - (int)_First);
		memmove(_Ptr, _First, num);
		return (change_t*)((int)_Ptr + (int)num);
	}

	internal static unsafe void DestroyRange(change_t* _First, change_t* _Last, std.er* _Al)
	{
	}

	internal static unsafe std.fc* ValueInit(std.fc* self)
	{
		*(int*)self = 0;
		*(int*)((byte*)self + 4) = 0;
		*(int*)((byte*)self + 8) = 0;
		return self;
	}

	internal static unsafe std.er* Identity(std.er* self)
	{
		return self;
	}

	internal static unsafe std.fw* Identity(std.fw* self)
	{
		return self;
	}

	internal static unsafe change_t* Forward(change_t* _Arg)
	{
		return _Arg;
	}

	internal static unsafe change_t* Unfancy(change_t* _Arg)
	{
		return _Arg;
	}

	internal static unsafe change_t* UninitializedMove(change_t* _First, change_t* _Last, change_t* _Dest, std.er* _Al)
	{
		uint num = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, num);
		return (change_t*)((int)_Dest + (int)num);
	}

	internal static unsafe void DestroyRange(change_t* first, change_t* last, std.er* allocator, std.aw tag)
	{
	}

	internal static unsafe change_t* Unwrap(change_t* _Src)
	{
		return _Src;
	}

	internal static unsafe change_t* UninitializedCopy(change_t* _First, change_t* _Last, change_t* _Dest, std.er* _Al)
	{
		uint num = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, num);
		return (change_t*)((int)_Dest + (int)num);
	}

	/// <summary>
	/// Stores _Src into *_Dest and returns _Dest, not the stored value.
	/// </summary>
	internal static unsafe change_t** StorePointer(change_t** _Dest, change_t* _Src)
	{
		*_Dest = _Src;
		return _Dest;
	}

	internal static unsafe std._Really_trivial_ptr_iterator_tag* GetIteratorCategory(std._Really_trivial_ptr_iterator_tag* self, change_t** first, change_t** last)
	{
		return self;
	}

	internal static unsafe change_t* CopyMemmove(change_t* _First, change_t* _Last, change_t* _Dest, std.er* allocator, std._Really_trivial_ptr_iterator_tag category, std.aw copyTag)
	{
		uint num = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, num);
		return (change_t*)((int)_Dest + (int)num);
	}

	internal static unsafe change_t* CopyRange(change_t* _First, change_t* _Last, change_t* _Dest)
	{
		uint num = (uint)((int)_Last - (int)_First);
		memmove(_Dest, _First, num);
		return (change_t*)((int)_Dest + (int)num);
	}

	internal static unsafe void DeviceResultCallback(dr_device* device, void* request_id, uint result)
	{
	}

	internal static unsafe void Resize(std.cb* self, uint _Newsize)
	{
		awe(self, _Newsize, (sbyte)0);
	}

	internal static unsafe void TakeContents(std.cb* self, std.cb* _Right)
	{
		// A capacity below 16 means the chars are inline. Size + 1 bytes are then copied so the
		// terminator comes too; for example, size 5 copies 6 bytes. Otherwise the heap pointer is
		// taken over and cleared in _Right, so only self refers to it.
		if (*(uint*)((byte*)_Right + 20) < 16u)
		{
			uint num = *(uint*)((byte*)_Right + 16) + 1u;
			if (num != 0)
			{
				memmove(self, _Right, num);
			}
		}
		else
		{
			if (self != null)
			{
				*(sbyte**)self = *(sbyte**)_Right;
			}
			*(sbyte**)_Right = null;
		}
		*(uint*)((byte*)self + 16) = *(uint*)((byte*)_Right + 16);
		*(uint*)((byte*)self + 20) = *(uint*)((byte*)_Right + 20);
		// After size and capacity are copied to self, _Right is passed to apj with false and 0.
		apj(_Right, false, 0u);
	}

	internal static unsafe std.cb* Forward(std.cb* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.et* Identity(std.et* self)
	{
		return self;
	}

	internal static unsafe std.fe* Identity(std.fe* self)
	{
		return self;
	}

	/// <summary>
	/// Each throw helper below raises its exception unconditionally and never returns normally.
	/// </summary>
	internal static void ThrowNestedModuleLoadException(Exception innerException, Exception nestedException)
	{
		throw new b.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
	}

	internal static void ThrowModuleLoadException(string errorMessage)
	{
		throw new b.ModuleLoadException(errorMessage);
	}

	internal static void ThrowModuleLoadException(string errorMessage, Exception innerException)
	{
		throw new b.ModuleLoadException(errorMessage, innerException);
	}

	internal static void RegisterModuleUninitializer(EventHandler handler)
	{
		// Adds the handler to the module uninitializer's handler list.
		b.ModuleUninitializer._ModuleUninitializer.AddHandler(handler);
	}
}
