/*
 * Provides raw-pointer helpers for native objects used by the interop layer: wide and narrow
 * standard strings, vectors of file-type records walked in fixed 88- and 176-byte strides,
 * two-word boost shared-pointer slots, GDI+ value copies and status recording, and conversion of
 * multibyte or wide text to managed strings. For strings, _Myres selects the storage: below a
 * threshold the characters sit inline in the object, otherwise _Bx._Ptr points to a heap buffer.
 * Every string constructor shown first sets the empty inline state, and destroy and move return
 * objects to it. Vectors are three pointers, all null when there is no storage.
 */
using System;

internal partial class Module1
{
	#region Functions

	/// <summary>
	/// Converts the count of 2-byte characters to bytes for memmove, so _N = 5 moves 10 bytes;
	/// memmove copes with overlapping ranges.
	/// </summary>
	internal static unsafe char* wmemmove(char* _S1, char* _S2, uint _N)
	{
		return (char*)Module1.memmove(_S1, _S2, _N << 1);
	}

	/// <summary>
	/// Same byte arithmetic as wmemmove: _Count characters become _Count &lt;&lt; 1 bytes.
	/// </summary>
	internal static unsafe char* WideCharMove(char* _First1, char* _First2, uint _Count)
	{
		return (char*)Module1.memmove(_First1, _First2, _Count << 1);
	}

	internal static unsafe void WideCharAssign(char* _Left, char* _Right)
	{
		*_Left = *_Right;
	}

	/// <summary>
	/// Copying goes through __ExceptionPtrCopy, and the return value is target so calls can be
	/// chained like an assignment operator.
	/// </summary>
	internal static unsafe std._Exception_ptr* ExceptionPtrAssign(std._Exception_ptr* target, std._Exception_ptr* _Rhs)
	{
		Module1.__ExceptionPtrCopy((void*)target, (void*)_Rhs);
		return target;
	}

	/// <summary>
	/// Nulls the proxy and next-iterator links before IteratorBaseAssign runs, so the assignment
	/// starts from an iterator with no links rather than from whatever memory target held.
	/// </summary>
	internal static unsafe std._Iterator_base12* IteratorBaseCopy(std._Iterator_base12* iterator, std._Iterator_base12* _Right)
	{
		iterator->_Myproxy = null;
		iterator->_Mynextiter = null;
		Module1.IteratorBaseAssign(iterator, _Right);
		return iterator;
	}

	internal static unsafe void IteratorBaseDestroy(std._Iterator_base12* iterator)
	{
	}

	/// <summary>
	/// Copies no state and returns target unchanged.
	/// </summary>
	internal static unsafe std.bk* AllocatorAssign(std.bk* target, std.bk* source)
	{
		return target;
	}

	/// <summary>
	/// A null pi_ marks a count that refers to no control block.
	/// </summary>
	internal static unsafe boost.detail.shared_count* SharedCountInit(boost.detail.shared_count* count)
	{
		count->pi_ = null;
		return count;
	}

	/// <summary>
	/// Swaps only the control-block pointers through a temporary, so neither object's count
	/// changes.
	/// </summary>
	internal static unsafe void SharedCountSwap(boost.detail.shared_count* count, boost.detail.shared_count* other)
	{
		boost.detail.sp_counted_base* pi_ = other->pi_;
		other->pi_ = count->pi_;
		count->pi_ = pi_;
	}

	/// <summary>
	/// Destruction is delegated to the std.exception base through a pointer cast; the same pattern
	/// follows for the other error types below.
	/// </summary>
	internal static unsafe void BadWeakPtrDestroy(boost.bad_weak_ptr* error)
	{
		Module1.ExceptionDestruct((std.exception*)error);
	}

	internal static unsafe void RuntimeErrorDestroy(std.runtime_error* error)
	{
		Module1.ExceptionDestruct((std.exception*)error);
	}

	internal static unsafe std.locale* LocaleCopy(std.locale* target, std.locale* _Right)
	{
		// The locale shares its implementation object with _Right; LocaleImplIncref is called on that
		// shared pointer.
		std.locale._Locimp* ptr = _Right->_Ptr;
		// Copies the implementation pointer rather than the object, which is why the reference
		// count has to be raised.
		target->_Ptr = ptr;
		Module1.LocaleImplIncref(ptr);
		return target;
	}

	internal static unsafe void SystemErrorDestroy(std.system_error* error)
	{
		Module1.ExceptionDestruct((std.exception*)error);
	}

	internal static unsafe void IosFailureDestroy(std.ios_base.failure* error)
	{
		Module1.ExceptionDestruct((std.exception*)error);
	}

	/// <summary>
	/// Puts str into the empty inline state (size 0, _Myres 7, a zero first character) before
	/// copying. Position 0 with count uint.MaxValue asks WideStringAssignRange for everything in
	/// _Right.
	/// </summary>
	internal static unsafe std.WideString* WideStringConstruct(std.WideString* str, std.WideString* _Right)
	{
		str->_Mysize = 0;
		str->_Myres = 7;
		*(short*)&str->_Bx = 0;
		Module1.WideStringAssignRange(str, _Right, 0u, uint.MaxValue);
		return str;
	}

	internal static unsafe void WideStringDestroy(std.WideString* str)
	{
		// A _Myres of 8 or more means the characters are in a heap buffer that this string owns.
		// Below 8 they are inline and nothing is freed.
		if (8u <= (uint)str->_Myres)
		{
			Module1.delete(str->_Bx._Ptr);
		}
		// Resetting to the empty inline state means a second destroy finds _Myres 7 and frees
		// nothing.
		str->_Myres = 7;
		str->_Mysize = 0;
		*(short*)&str->_Bx = 0;
	}

	internal static unsafe uint WideStringLength(std.WideString* str)
	{
		return (uint)str->_Mysize;
	}

	/// <summary>
	/// Zeroes both 4-byte words of the slot, the object pointer and the count pointer, leaving an
	/// empty shared pointer. The two init helpers below do the same.
	/// </summary>
	internal static unsafe boost.n* SharedPtrNInit(boost.n* pointer)
	{
		*(int*)pointer = 0;
		*(int*)((nint)pointer + 4) = 0;
		return pointer;
	}

	internal static unsafe boost.BehaviorProviderSharedPtr* BehaviorProviderSharedPtrInit(boost.BehaviorProviderSharedPtr* pointer)
	{
		*(int*)pointer = 0;
		*(int*)((nint)pointer + 4) = 0;
		return pointer;
	}

	internal static unsafe boost.ProjectStateSharedPtr* ProjectStateSharedPtrInit(boost.ProjectStateSharedPtr* pointer)
	{
		*(int*)pointer = 0;
		*(int*)((nint)pointer + 4) = 0;
		return pointer;
	}

	internal static unsafe std.CharAllocator* CharAllocator(std.CharAllocator* target, std.CharAllocator* source)
	{
		return target;
	}

	internal static unsafe std.WideStringValue* WideStringValueInit(std.WideStringValue* value, std.WideCharAllocator* _Al)
	{
		return value;
	}

	internal static unsafe void WideStringValueDestroy(std.WideStringValue* value)
	{
	}

	internal static unsafe std.WideCharAllocator* WideCharAllocator(std.WideCharAllocator* target, std.WideCharAllocator* source)
	{
		return target;
	}

	/// <summary>
	/// Does nothing with pointer, and neither do the two release helpers that follow.
	/// </summary>
	internal static unsafe void SharedPtrNRelease(boost.n*** pointer)
	{
	}

	internal static unsafe void BehaviorProviderSharedPtrRelease(boost.BehaviorProviderSharedPtr*** pointer)
	{
	}

	internal static unsafe void ProjectStateSharedPtrRelease(boost.ProjectStateSharedPtr*** pointer)
	{
	}

	/// <summary>
	/// Stores the new length, then writes a 2-byte zero terminator at index _Newsize in whichever
	/// storage is active. For example, _Newsize 3 puts the terminator 6 bytes from the start. The
	/// caller must make sure _Newsize is within the capacity.
	/// </summary>
	internal static unsafe void WideStringSetSize(std.WideString* str, uint _Newsize)
	{
		str->_Mysize = (int)_Newsize;
		char* ptr;
		if (8u <= (uint)str->_Myres)
		{
			ptr = (char*)str->_Bx._Ptr;
		}
		else
		{
			ptr = (char*)str;
		}
		*(short*)((nint)ptr + (int)(_Newsize * 2u)) = 0;
	}

	/// <summary>
	/// Ignores count and frees the block with delete.
	/// </summary>
	internal static unsafe void WideCharDeallocate(std.WideCharAllocator* allocator, char* _Ptr, uint count)
	{
		Module1.delete(_Ptr);
	}

	/// <summary>
	/// Returns a fixed limit that does not depend on str.
	/// </summary>
	internal static unsafe uint WideStringMaxSize(std.WideString* str)
	{
		return 2147483646u;
	}

	/// <summary>
	/// The allocation is delegated to AllocateWideChars, called with 0 as its second argument.
	/// </summary>
	internal static unsafe char* WideCharAllocate(std.WideCharAllocator* allocator, uint _Count)
	{
		return Module1.AllocateWideChars(_Count, 0);
	}

	internal static unsafe uint WideCharAllocatorMaxSize(std.WideCharAllocator* allocator)
	{
		return 2147483647u;
	}

	/// <summary>
	/// Copies the two 4-byte floats field by field, first at offset 0 and then at offset 4.
	/// CopySize, CopyPointF and CopyPoint use the same two-word pattern.
	/// </summary>
	internal static unsafe Gdiplus.SizeF* CopySizeF(Gdiplus.SizeF* target, Gdiplus.SizeF* size)
	{
		*(float*)target = *(float*)size;
		*(float*)((nint)target + 4) = *(float*)((nint)size + 4);
		return target;
	}

	internal static unsafe Gdiplus.Size* CopySize(Gdiplus.Size* target, Gdiplus.Size* size)
	{
		*(int*)target = *(int*)size;
		*(int*)((nint)target + 4) = *(int*)((nint)size + 4);
		return target;
	}

	internal static unsafe Gdiplus.PointF* CopyPointF(Gdiplus.PointF* target, Gdiplus.PointF* point)
	{
		*(float*)target = *(float*)point;
		*(float*)((nint)target + 4) = *(float*)((nint)point + 4);
		return target;
	}

	internal static unsafe Gdiplus.Point* CopyPoint(Gdiplus.Point* target, Gdiplus.Point* point)
	{
		*(int*)target = *(int*)point;
		*(int*)((nint)target + 4) = *(int*)((nint)point + 4);
		return target;
	}

	/// <summary>
	/// Packs the four bytes into one 32-bit value with alpha highest and blue lowest. For example,
	/// a 0xFF, r 0x10, g 0x20, b 0x30 gives 0xFF102030.
	/// </summary>
	internal static unsafe Gdiplus.Color* ColorInit(Gdiplus.Color* color, byte a, byte r, byte g, byte b)
	{
		*(int*)color = ((a << 8 | r) << 8 | g) << 8 | b;
		return color;
	}

	internal static unsafe uint ColorGetValue(Gdiplus.Color* color)
	{
		return (uint)(*(int*)color);
	}

	/// <summary>
	/// Does the same packing as ColorInit, but in unsigned arithmetic and without a Color object.
	/// </summary>
	internal static uint MakeArgb(byte a, byte r, byte g, byte b)
	{
		return (((uint)a << 8 | r) << 8 | g) << 8 | b;
	}

	/// <summary>
	/// Only a failure is recorded in lastResult. An Ok status returns Ok and leaves the earlier
	/// recorded error in place.
	/// </summary>
	internal static unsafe global::Gdiplus.Status ImageSetStatus(Gdiplus.Image* image, global::Gdiplus.Status status)
	{
		if (status != global::Gdiplus.Status.Ok)
		{
			image->lastResult = status;
			return status;
		}
		return global::Gdiplus.Status.Ok;
	}

	internal static unsafe Gdiplus.StringFormat* CloneStringFormat(Gdiplus.StringFormat* format, Gdiplus.StringFormat* source)
	{
		// nativeFormat is cleared first, so it is still null if GdipCloneStringFormat does not
		// write it. lastError receives every status, including Ok.
		format->nativeFormat = null;
		format->lastError = (global::Gdiplus.Status)GdipCloneStringFormat(source->nativeFormat, &format->nativeFormat);
		return format;
	}

	/// <summary>
	/// Stores nativePath without checking it.
	/// </summary>
	internal static unsafe void GraphicsPathInit(Gdiplus.GraphicsPath* path, global::Gdiplus.GpPath* nativePath)
	{
		path->nativePath = nativePath;
	}

	/// <summary>
	/// Works like ImageSetStatus: lastResult is overwritten only by a non-Ok status.
	/// </summary>
	internal static unsafe global::Gdiplus.Status GraphicsPathSetStatus(Gdiplus.GraphicsPath* path, global::Gdiplus.Status status)
	{
		if (status != global::Gdiplus.Status.Ok)
		{
			path->lastResult = status;
			return status;
		}
		return global::Gdiplus.Status.Ok;
	}

	internal static unsafe global::Gdiplus.Status BitmapGetHbitmap(Gdiplus.Bitmap* bitmap, Gdiplus.Color* colorBackground, HBITMAP__** hbmReturn)
	{
		// The background color is passed to GDI+ as its packed ARGB value.
		uint argb = (uint)(*(int*)colorBackground);
		global::Gdiplus.Status lastResult = (global::Gdiplus.Status)GdipCreateHBITMAPFromBitmap(bitmap->nativeImage, hbmReturn, argb);
		global::Gdiplus.Status result;
		// This follows the same rule as ImageSetStatus: a failure is stored in bitmap->lastResult
		// and returned, and success leaves lastResult as it was.
		if (lastResult != global::Gdiplus.Status.Ok)
		{
			bitmap->lastResult = lastResult;
			result = lastResult;
		}
		else
		{
			result = global::Gdiplus.Status.Ok;
		}
		return result;
	}

	internal static unsafe msclr.interop.details.gl* CharBufferInit(msclr.interop.details.gl* buffer, uint _size)
	{
		// Holds a block of _size bytes from AllocateBuffer, which CharBufferDestroy later frees
		// with FreeBuffer.
		buffer->_Ptr = Module1.AllocateBuffer(_size);
		return buffer;
	}

	internal static unsafe void CharBufferDestroy(msclr.interop.details.gl* buffer)
	{
		Module1.FreeBuffer(buffer->_Ptr);
	}

	internal static unsafe sbyte* CharBufferGet(msclr.interop.details.gl* buffer)
	{
		return buffer->_Ptr;
	}

	/// <summary>
	/// Hands ownership to the caller. Because the buffer's pointer becomes null, a later
	/// CharBufferDestroy passes null to FreeBuffer instead of the block the caller now owns.
	/// </summary>
	internal static unsafe sbyte* CharBufferRelease(msclr.interop.details.gl* buffer)
	{
		sbyte* ptr = buffer->_Ptr;
		buffer->_Ptr = null;
		return ptr;
	}

	/// <summary>
	/// This is a placement form: it allocates nothing, ignores size and returns the storage it was
	/// given.
	/// </summary>
	internal static unsafe void* @new(uint size, void* _Where)
	{
		return _Where;
	}

	internal static unsafe void delete(void* pointer, void* place)
	{
	}

	/// <summary>
	/// Moves _Count bytes, one byte per narrow character.
	/// </summary>
	internal static unsafe sbyte* CharMove(sbyte* _First1, sbyte* _First2, uint _Count)
	{
		return (sbyte*)Module1.memmove(_First1, _First2, _Count);
	}

	internal static unsafe void CharAssign(sbyte* _Left, sbyte* _Right)
	{
		*_Left = *_Right;
	}

	internal static unsafe void IteratorBaseAdopt(std._Iterator_base0* iterator, void* container)
	{
	}

	/// <summary>
	/// Counts larger than int.MaxValue are rejected because MultiByteToWideChar takes int lengths.
	/// </summary>
	internal static unsafe uint GetWideSize(sbyte* _str, uint _count)
	{
		if (_count > 2147483647u)
		{
			throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
		}
		// Passing a null destination with size 0 makes MultiByteToWideChar return only the number
		// of wide characters needed.
		uint length = (uint)Module1.MultiByteToWideChar(3u, 0u, _str, (int)_count, null, 0);
		// A result of 0 is a failure only when there was input, so an empty input (_count 0)
		// returns 1.
		if (length == 0u && _count != 0u)
		{
			throw new ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
		}
		// Adds one slot for the terminator. For example, 5 input characters that convert to 5 wide
		// characters return 6.
		return length + 1u;
	}

	internal static unsafe void ConvertToWide(char* _dest, uint _size, sbyte* _src, uint _count)
	{
		if (_size > 2147483647u || _count > 2147483647u)
		{
			throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
		}
		// Converts into _dest, whose capacity of _size characters includes room for the
		// terminator.
		uint length = (uint)Module1.MultiByteToWideChar(3u, 0u, _src, (int)_count, _dest, (int)_size);
		// Throws when the result fills the whole buffer, which leaves no room for the terminator,
		// or when nothing converted even though the buffer had space beyond the terminator. With
		// _size 1 and empty input, length 0 is accepted.
		if (length >= _size || (length == 0u && _size != 1u))
		{
			throw new ArgumentException("Conversion from MultiByte to WideChar failed.  Please check the content of the string and/or locale settings.");
		}
		// Adds the terminator, because MultiByteToWideChar does not add one when the explicit
		// count excludes it.
		_dest[length] = '\0';
	}

	/// <summary>
	/// The count is checked against int.MaxValue because the string constructor takes an int
	/// length. Exactly _count characters are copied, embedded zeros included.
	/// </summary>
	internal static unsafe string WideToManaged(char* _src, uint _count)
	{
		if (_count > 2147483647u)
		{
			throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
		}
		string result = new string(_src, 0, (int)_count);
		return result;
	}

	internal static unsafe void MediaTransformDestroy(GoMediaLib.MediaTransform* transform)
	{
		// Only the Point stored 24 bytes into the transform is destroyed.
		Module1.PointDestroy((CSMediaLib.Point*)((nint)transform + 24));
	}

	internal static unsafe void ColorDestroy(CSMediaLib.Color* color)
	{
		Module1.CSObjectDestruct((CSMediaLib.CSObject*)color);
	}

	internal static unsafe void CursorEffectClickPropertiesDestroy(GoMediaLib.CursorEffectClickProperties* properties)
	{
		// The narrow string sits 48 bytes into the properties. Narrow strings use 16 as the
		// threshold (reset value 15) where wide strings use 8 (reset value 7).
		std.NarrowString* text = (std.NarrowString*)((nint)properties + 48);
		if (16u <= (uint)text->_Myres)
		{
			Module1.delete(text->_Bx._Ptr);
		}
		text->_Myres = 15;
		text->_Mysize = 0;
		*(sbyte*)&text->_Bx = 0;
	}

	/// <summary>
	/// The marshal_context is disposed on both paths. If an exception is thrown the finally block
	/// disposes it, and after success the finally skips it and the call that follows disposes it,
	/// so it is disposed exactly once either way.
	/// </summary>
	internal static unsafe string WideStringToManaged(std.WideString* ws)
	{
		msclr.interop.marshal_context context = new msclr.interop.marshal_context();
		bool completed = false;
		string result;
		try
		{
			uint mysize = (uint)ws->_Mysize;
			char* ptr;
			// Chooses the heap buffer or the inline storage by _Myres, as the other wide-string
			// helpers do.
			if (8u <= (uint)ws->_Myres)
			{
				ptr = (char*)ws->_Bx._Ptr;
			}
			else
			{
				ptr = (char*)ws;
			}
			if (mysize > 2147483647u)
			{
				throw new ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
			}
			// _Mysize characters are copied, so the terminator is not included.
			result = new string(ptr, 0, (int)mysize);
			completed = true;
		}
		finally
		{
			if (!completed)
			{
				((IDisposable)context).Dispose();
			}
		}
		((IDisposable)context).Dispose();
		return result;
	}

	/// <summary>
	/// Sets the narrow empty inline state (_Myres 15, size 0, zero first byte) and then copies all
	/// of _Right.
	/// </summary>
	internal static unsafe std.NarrowString* NarrowStringConstruct(std.NarrowString* str, std.NarrowString* _Right)
	{
		str->_Myres = 15;
		str->_Mysize = 0;
		*(sbyte*)&str->_Bx = 0;
		Module1.NarrowStringAssignRange(str, _Right, 0u, uint.MaxValue);
		return str;
	}

	internal static unsafe std.NarrowString* NarrowStringConstruct(std.NarrowString* str)
	{
		str->_Myres = 15;
		str->_Mysize = 0;
		*(sbyte*)&str->_Bx = 0;
		return str;
	}

	/// <summary>
	/// Starts str empty so that NarrowStringMove, which frees a heap buffer whenever _Myres is 16
	/// or more, does not act on uninitialised fields.
	/// </summary>
	internal static unsafe std.NarrowString* NarrowStringMoveConstruct(std.NarrowString* str, std.NarrowString* _Right)
	{
		str->_Myres = 15;
		str->_Mysize = 0;
		*(sbyte*)&str->_Bx = 0;
		Module1.NarrowStringMove(str, _Right);
		return str;
	}

	internal static unsafe void NarrowStringDestroy(std.NarrowString* str)
	{
		if (16u <= (uint)str->_Myres)
		{
			Module1.delete(str->_Bx._Ptr);
		}
		str->_Myres = 15;
		str->_Mysize = 0;
		*(sbyte*)&str->_Bx = 0;
	}

	/// <summary>
	/// Same value as NarrowStringSize, the character count without the terminator.
	/// </summary>
	internal static unsafe uint NarrowStringLength(std.NarrowString* str)
	{
		return (uint)str->_Mysize;
	}

	internal static unsafe uint NarrowStringSize(std.NarrowString* str)
	{
		return (uint)str->_Mysize;
	}

	internal static unsafe std.WideString* WideStringConstruct(std.WideString* str)
	{
		str->_Myres = 7;
		str->_Mysize = 0;
		*(short*)&str->_Bx = 0;
		return str;
	}

	internal static unsafe std.WideString* WideStringConstruct(std.WideString* str, char* _Ptr, uint _Count)
	{
		str->_Myres = 7;
		str->_Mysize = 0;
		*(short*)&str->_Bx = 0;
		Module1.WideStringAssignRange(str, _Ptr, _Count);
		return str;
	}

	/// <summary>
	/// Like NarrowStringMoveConstruct, but for wide strings.
	/// </summary>
	internal static unsafe std.WideString* WideStringMoveConstruct(std.WideString* str, std.WideString* _Right)
	{
		str->_Myres = 7;
		str->_Mysize = 0;
		*(short*)&str->_Bx = 0;
		Module1.WideStringMove(str, _Right);
		return str;
	}

	internal static unsafe std.WideString* WideStringAssign(std.WideString* str, std.WideString* _Right)
	{
		return Module1.WideStringAssignRange(str, _Right, 0u, uint.MaxValue);
	}

	internal static unsafe uint WideStringSize(std.WideString* str)
	{
		return (uint)str->_Mysize;
	}

	/// <summary>
	/// Converts the character count to bytes. A count above int.MaxValue would overflow when
	/// doubled, so the request is clamped to uint.MaxValue. For example, _size 10 asks for 20
	/// bytes.
	/// </summary>
	internal static unsafe msclr.interop.details.gk* WideCharBufferInit(msclr.interop.details.gk* buffer, uint _size)
	{
		uint byteCount;
		if (_size <= 2147483647u)
		{
			byteCount = _size << 1;
		}
		else
		{
			byteCount = uint.MaxValue;
		}
		buffer->_Ptr = (char*)Module1.AllocateBuffer(byteCount);
		return buffer;
	}

	internal static unsafe void WideCharBufferDestroy(msclr.interop.details.gk* buffer)
	{
		Module1.FreeBuffer(buffer->_Ptr);
	}

	internal static unsafe char* WideCharBufferGet(msclr.interop.details.gk* buffer)
	{
		return (char*)buffer->_Ptr;
	}

	internal static unsafe boost.GoogleDriveBehaviorSharedPtr* DriveBehaviorPtrInit(boost.GoogleDriveBehaviorSharedPtr* pointer)
	{
		*(int*)pointer = 0;
		*(int*)((nint)pointer + 4) = 0;
		return pointer;
	}

	/// <summary>
	/// Reads the object pointer from the first word of the shared-pointer slot; the reference count
	/// is not touched.
	/// </summary>
	internal static unsafe EditorMediaLib.IGoogleDriveBehavior* GetDriveBehavior(boost.GoogleDriveBehaviorSharedPtr* pointer)
	{
		return *(EditorMediaLib.IGoogleDriveBehavior**)pointer;
	}

	internal static unsafe EditorMediaLib.IBehaviorProvider* GetBehaviorProvider(boost.BehaviorProviderSharedPtr* pointer)
	{
		return *(EditorMediaLib.IBehaviorProvider**)pointer;
	}

	internal static unsafe std.GoogleBasicFileTypeVector* BasicFileListInit(std.GoogleBasicFileTypeVector* list)
	{
		list->_First = null;
		list->_Mylast = null;
		list->_Myend = null;
		return list;
	}

	/// <summary>
	/// Copy-constructs *_Val into the slot at _Mylast, growing the storage first if it is full.
	/// </summary>
	internal static unsafe void BasicFileListPushBack(std.GoogleBasicFileTypeVector* list, EditorMediaLib.GoogleBasicFileType* _Val)
	{
		EditorMediaLib.GoogleBasicFileType* last = list->_Mylast;
		int inside;
		// Tests whether _Val points at an element of this same vector. Growing the storage may
		// move the elements, which would leave _Val pointing at freed memory.
		if (_Val < last && list->_First <= _Val)
		{
			inside = 1;
		}
		else
		{
			inside = 0;
		}
		if (inside != 0)
		{
			// Keeps the element's index rather than its address, because the reserve below can
			// reallocate.
			nint index = ((nint)_Val - (nint)list->_First) / 88;
			if (last == list->_Myend)
			{
				Module1.GoogleBasicFileTypeVectorReserve(list, 1u);
			}
			// Rebuilds the source address from the index and the current _First, so it is right
			// after a reallocation. For example, index 2 is _First + 176 bytes.
			EditorMediaLib.GoogleBasicFileType* source = (EditorMediaLib.GoogleBasicFileType*)(index * 88 + (nint)list->_First);
			EditorMediaLib.GoogleBasicFileType* target = list->_Mylast;
			try
			{
				if (target != null)
				{
					Module1.CopyConstructGoogleBasicFileType(target, source);
				}
			}
			catch
			{
				Module1.delete((void*)target, (void*)target);
				throw;
			}
			// The element becomes part of the size only after it has been fully constructed.
			list->_Mylast = (EditorMediaLib.GoogleBasicFileType*)((nint)list->_Mylast + 88);
		}
		else
		{
			if (last == list->_Myend)
			{
				Module1.GoogleBasicFileTypeVectorReserve(list, 1u);
			}
			EditorMediaLib.GoogleBasicFileType* target = list->_Mylast;
			try
			{
				if (target != null)
				{
					Module1.CopyConstructGoogleBasicFileType(target, _Val);
				}
			}
			catch
			{
				Module1.delete((void*)target, (void*)target);
				throw;
			}
			list->_Mylast = (EditorMediaLib.GoogleBasicFileType*)((nint)list->_Mylast + 88);
		}
	}

	internal static unsafe std.GoogleFileTypeVector* FileListInit(std.GoogleFileTypeVector* list)
	{
		list->_First = null;
		list->_Mylast = null;
		list->_Myend = null;
		return list;
	}

	/// <summary>
	/// All cleanup is done by FileListTidy.
	/// </summary>
	internal static unsafe void FileListDestroy(std.GoogleFileTypeVector* list)
	{
		Module1.FileListTidy(list);
	}

	internal static unsafe std.GoogleFileTypeConstIterator* FileListBegin(std.GoogleFileTypeVector* list, std.GoogleFileTypeConstIterator* iterator)
	{
		iterator->_Ptr = list->_First;
		return iterator;
	}

	/// <summary>
	/// _Mylast is one past the last constructed element, so it serves as the end position.
	/// </summary>
	internal static unsafe std.GoogleFileTypeConstIterator* FileListEnd(std.GoogleFileTypeVector* list, std.GoogleFileTypeConstIterator* iterator)
	{
		iterator->_Ptr = list->_Mylast;
		return iterator;
	}

	internal static unsafe EditorMediaLib.GoogleFileType* FileIteratorValue(std.GoogleFileTypeIterator* iterator)
	{
		return (EditorMediaLib.GoogleFileType*)iterator->_Ptr;
	}

	/// <summary>
	/// Advances one element, 176 bytes, the stride used for this record type throughout the file.
	/// </summary>
	internal static unsafe std.GoogleFileTypeIterator* FileIteratorNext(std.GoogleFileTypeIterator* iterator)
	{
		iterator->_Ptr = (EditorMediaLib.GoogleFileType*)((nint)iterator->_Ptr + 176);
		return iterator;
	}

	internal static unsafe bool FileIteratorNotEqual(std.GoogleFileTypeIterator* iterator, std.GoogleFileTypeIterator* _Right)
	{
		return iterator->_Ptr != _Right->_Ptr;
	}

	/// <summary>
	/// Transfers the contents of _Right into str and leaves _Right as an empty inline string.
	/// Moving a string onto itself does nothing. Inside the checked block, size arithmetic that
	/// overflows throws instead of wrapping.
	/// </summary>
	internal static unsafe std.NarrowString* NarrowStringMove(std.NarrowString* str, std.NarrowString* _Right)
	{
		checked
		{
			if (str != _Right)
			{
				// Whatever heap buffer str already owns is freed before its contents are replaced.
				if (16u <= (uint)str->_Myres)
				{
					Module1.delete(str->_Bx._Ptr);
				}
				str->_Myres = 15;
				str->_Mysize = 0;
				*(sbyte*)&str->_Bx = 0;
				// An inline source is copied byte by byte, including its terminator. A source of
				// size 5 copies 6 bytes into str's own storage.
				if ((uint)_Right->_Myres < 16u)
				{
					Module1.memmove(str, _Right, (uint)(_Right->_Mysize + 1));
				}
				else
				{
					// A heap source hands its buffer over without copying. Clearing _Right's
					// pointer keeps the buffer from having two owners.
					str->_Bx._Ptr = _Right->_Bx._Ptr;
					_Right->_Bx._Ptr = null;
				}
				str->_Mysize = _Right->_Mysize;
				str->_Myres = _Right->_Myres;
				// _Right is reset to the empty inline state, so destroying it later frees nothing.
				_Right->_Myres = 15;
				_Right->_Mysize = 0;
				*(sbyte*)&_Right->_Bx = 0;
			}
		}
		return str;
	}

	/// <summary>
	/// Returns the position one past the last character: the start of the active storage plus
	/// _Mysize.
	/// </summary>
	internal static unsafe std.NarrowStringIterator* NarrowStringEnd(std.NarrowString* str, std.NarrowStringIterator* iterator)
	{
		sbyte* ptr;
		if (16u <= (uint)str->_Myres)
		{
			ptr = str->_Bx._Ptr;
		}
		else
		{
			ptr = (sbyte*)str;
		}
		iterator->_Ptr = ptr + str->_Mysize;
		return iterator;
	}

	internal static unsafe std.NarrowStringValue* NarrowStringValueInit(std.NarrowStringValue* value, std.CharAllocator* _Al)
	{
		return value;
	}

	internal static unsafe void NarrowStringValueDestroy(std.NarrowStringValue* value)
	{
	}

	internal static unsafe std.CharAllocator* CharAllocator(std.CharAllocator* allocator)
	{
		return allocator;
	}

	/// <summary>
	/// Follows the same steps as NarrowStringMove with 2-byte characters. An inline source copies
	/// _Mysize * 2 + 2 bytes, so size 3 copies 8 bytes including the terminator.
	/// </summary>
	internal static unsafe std.WideString* WideStringMove(std.WideString* str, std.WideString* _Right)
	{
		checked
		{
			if (str != _Right)
			{
				if (8u <= (uint)str->_Myres)
				{
					Module1.delete(str->_Bx._Ptr);
				}
				str->_Myres = 7;
				str->_Mysize = 0;
				*(short*)&str->_Bx = 0;
				if ((uint)_Right->_Myres < 8u)
				{
					Module1.memmove(str, _Right, (uint)(_Right->_Mysize * 2 + 2));
				}
				else
				{
					str->_Bx._Ptr = _Right->_Bx._Ptr;
					_Right->_Bx._Ptr = null;
				}
				str->_Mysize = _Right->_Mysize;
				str->_Myres = _Right->_Myres;
				_Right->_Myres = 7;
				_Right->_Mysize = 0;
				*(short*)&_Right->_Bx = 0;
			}
		}
		return str;
	}

	internal static unsafe std.WideString* WideStringAssignCopy(std.WideString* str, std.WideString* _Right)
	{
		return Module1.WideStringAssignRange(str, _Right, 0u, uint.MaxValue);
	}

	internal static unsafe std.WideCharAllocator* WideCharAllocator(std.WideCharAllocator* allocator)
	{
		return allocator;
	}

	internal static unsafe void DriveBehaviorPtrRelease(boost.GoogleDriveBehaviorSharedPtr*** pointer)
	{
	}

	/// <summary>
	/// Swaps both words of the two slots, first the object pointers at offset 0 and then the count
	/// pointers at offset 4. Reference counts do not change because ownership is exchanged, not
	/// duplicated.
	/// </summary>
	internal static unsafe void DriveBehaviorPtrSwap(boost.GoogleDriveBehaviorSharedPtr* pointer, boost.GoogleDriveBehaviorSharedPtr* other)
	{
		EditorMediaLib.IGoogleDriveBehavior* behavior = *(EditorMediaLib.IGoogleDriveBehavior**)pointer;
		*(EditorMediaLib.IGoogleDriveBehavior**)pointer = *(EditorMediaLib.IGoogleDriveBehavior**)other;
		*(EditorMediaLib.IGoogleDriveBehavior**)other = behavior;
		boost.detail.sp_counted_base* count = *(boost.detail.sp_counted_base**)((nint)other + 4);
		*(boost.detail.sp_counted_base**)((nint)other + 4) = *(boost.detail.sp_counted_base**)((nint)pointer + 4);
		*(boost.detail.sp_counted_base**)((nint)pointer + 4) = count;
	}

	/// <summary>
	/// True only for an address in [_First, _Mylast), the constructed elements. Spare capacity
	/// counts as outside.
	/// </summary>
	internal static unsafe bool BasicFileListContains(std.GoogleBasicFileTypeVector* list, EditorMediaLib.GoogleBasicFileType* _Ptr)
	{
		int inside;
		if (_Ptr < list->_Mylast && list->_First <= _Ptr)
		{
			inside = 1;
		}
		else
		{
			inside = 0;
		}
		return (byte)inside != 0;
	}

	internal static unsafe void BasicFileListOrphan(std.GoogleBasicFileTypeVector* list, EditorMediaLib.GoogleBasicFileType* first, EditorMediaLib.GoogleBasicFileType* last)
	{
	}

	internal static unsafe std.GoogleBasicFileTypeVectorValue* BasicFileBufferInit(std.GoogleBasicFileTypeVectorValue* buffer, std.GoogleBasicFileTypeAllocator* _Al)
	{
		buffer->_First = null;
		buffer->_Mylast = null;
		buffer->_Myend = null;
		return buffer;
	}

	internal static unsafe void BasicFileBufferDestroy(std.GoogleBasicFileTypeVectorValue* buffer)
	{
	}

	internal static unsafe std.GoogleBasicFileTypeAllocator* BasicFileAllocator(std.GoogleBasicFileTypeAllocator* allocator)
	{
		return allocator;
	}

	internal static unsafe std.GoogleBasicFileTypeAllocator* BasicFileAllocator(std.GoogleBasicFileTypeAllocator* target, std.GoogleBasicFileTypeAllocator* source)
	{
		return target;
	}

	/// <summary>
	/// Destroys every element from _First up to _Mylast, frees the block and then nulls all three
	/// pointers. When _First is null, only the reset is done.
	/// </summary>
	internal static unsafe void FileListTidy(std.GoogleFileTypeVector* list)
	{
		if (list->_First != null)
		{
			// ContainerOrphanAll runs on the list before its elements are destroyed.
			Module1.ContainerOrphanAll((std._Container_base0*)list);
			EditorMediaLib.GoogleFileType* last = list->_Mylast;
			EditorMediaLib.GoogleFileType* current = list->_First;
			if (current != last)
			{
				do
				{
					Module1.DestroyGoogleFileType(current);
					current = (EditorMediaLib.GoogleFileType*)((nint)current + 176);
				}
				while (current != last);
			}
			Module1.delete(list->_First);
		}
		// Resetting the pointers leaves the vector valid and empty, so a second tidy does nothing.
		list->_First = null;
		list->_Mylast = null;
		list->_Myend = null;
	}

	internal static unsafe std.GoogleFileTypeVectorValue* FileBufferInit(std.GoogleFileTypeVectorValue* buffer, std.GoogleFileTypeAllocator* _Al)
	{
		buffer->_First = null;
		buffer->_Mylast = null;
		buffer->_Myend = null;
		return buffer;
	}

	internal static unsafe void FileBufferDestroy(std.GoogleFileTypeVectorValue* buffer)
	{
	}

	internal static unsafe std.GoogleFileTypeAllocator* FileAllocator(std.GoogleFileTypeAllocator* allocator)
	{
		return allocator;
	}

	internal static unsafe std.GoogleFileTypeAllocator* FileAllocator(std.GoogleFileTypeAllocator* target, std.GoogleFileTypeAllocator* source)
	{
		return target;
	}

	/// <summary>
	/// Iterators are equal exactly when they hold the same element address.
	/// </summary>
	internal static unsafe bool FileIteratorEqual(std.GoogleFileTypeIterator* iterator, std.GoogleFileTypeIterator* _Right)
	{
		return iterator->_Ptr == _Right->_Ptr;
	}

	internal static unsafe std.GoogleFileTypeConstIterator* FileConstIteratorInit(std.GoogleFileTypeConstIterator* iterator, EditorMediaLib.GoogleFileType* _Parg, std._Container_base0* _Pvector)
	{
		iterator->_Ptr = _Parg;
		return iterator;
	}

	internal static unsafe std.NarrowString* NarrowStringAssign(std.NarrowString* str, std.NarrowString* _Right)
	{
		return Module1.NarrowStringAssignRange(str, _Right, 0u, uint.MaxValue);
	}

	internal static unsafe std.NarrowStringIterator* NarrowStringBegin(std.NarrowString* str, std.NarrowStringIterator* iterator)
	{
		sbyte* ptr;
		if (16u <= (uint)str->_Myres)
		{
			ptr = str->_Bx._Ptr;
		}
		else
		{
			ptr = (sbyte*)str;
		}
		iterator->_Ptr = ptr;
		return iterator;
	}

	internal static unsafe std.CharAllocator* NarrowStringGetAllocator(std.NarrowString* str, std.CharAllocator* allocator)
	{
		return allocator;
	}

	internal static unsafe void CharDeallocate(std.CharAllocator* allocator, sbyte* _Ptr, uint count)
	{
		Module1.delete(_Ptr);
	}

	internal static unsafe std.WideCharAllocator* WideStringGetAllocator(std.WideString* str, std.WideCharAllocator* allocator)
	{
		return allocator;
	}

	/// <summary>
	/// True when _Ptr lies in [data, data + _Mysize) of the active storage. A null _Ptr, or an
	/// address at the terminator or beyond it, gives false.
	/// </summary>
	internal static unsafe bool WideStringInside(std.WideString* str, char* _Ptr)
	{
		if (_Ptr != null)
		{
			uint myres = (uint)str->_Myres;
			char* start;
			if (8u <= myres)
			{
				start = (char*)str->_Bx._Ptr;
			}
			else
			{
				start = (char*)str;
			}
			if ((nuint)_Ptr >= (nuint)start)
			{
				char* data;
				if (8u <= myres)
				{
					data = (char*)str->_Bx._Ptr;
				}
				else
				{
					data = (char*)str;
				}
				if ((nuint)(data + str->_Mysize) > (nuint)_Ptr)
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Capacity is the byte distance from _First to _Myend divided by the 88-byte element size. For
	/// example, 880 bytes gives 10.
	/// </summary>
	internal static unsafe uint BasicFileListCapacity(std.GoogleBasicFileTypeVector* list)
	{
		return (uint)(((nint)list->_Myend - (nint)list->_First) / 88);
	}

	internal static unsafe uint BasicFileListSize(std.GoogleBasicFileTypeVector* list)
	{
		return (uint)(((nint)list->_Mylast - (nint)list->_First) / 88);
	}

	internal static unsafe uint BasicFileListMaxSize(std.GoogleBasicFileTypeVector* list)
	{
		return 48806446u;
	}

	/// <summary>
	/// Grows the capacity by half unless that would pass the 48806446 limit, then takes at least
	/// _Count. For example, capacity 10 becomes 15, and with _Count 20 the result is 20.
	/// </summary>
	internal static unsafe uint BasicFileListGrowTo(std.GoogleBasicFileTypeVector* list, uint _Count)
	{
		uint capacity = (uint)(((nint)list->_Myend - (nint)list->_First) / 88);
		uint half = capacity >> 1;
		uint grown;
		// Compares in a form that cannot overflow. When capacity plus half would pass the limit,
		// grown is 0 and _Count decides the result.
		if (48806446u - half < capacity)
		{
			grown = 0u;
		}
		else
		{
			grown = half + capacity;
		}
		uint result = grown;
		if (grown < _Count)
		{
			result = _Count;
		}
		return result;
	}

	/// <summary>
	/// Destroys the elements in [_First, _Last) at a 176-byte stride but does not free the storage.
	/// The stride must line up with _Last, or the loop never ends.
	/// </summary>
	internal static unsafe void FileListDestroyRange(std.GoogleFileTypeVector* list, EditorMediaLib.GoogleFileType* _First, EditorMediaLib.GoogleFileType* _Last)
	{
		EditorMediaLib.GoogleFileType* ptr = _First;
		if (_First != _Last)
		{
			do
			{
				Module1.DestroyGoogleFileType(ptr);
				ptr = (EditorMediaLib.GoogleFileType*)((nint)ptr + 176);
			}
			while (ptr != _Last);
		}
	}

	internal static unsafe void FileDeallocate(std.GoogleFileTypeAllocator* allocator, EditorMediaLib.GoogleFileType* _Ptr, uint count)
	{
		Module1.delete(_Ptr);
	}

	internal static unsafe std.GoogleFileTypeIterator* FileIteratorInit(std.GoogleFileTypeIterator* iterator, EditorMediaLib.GoogleFileType* _Parg, std._Container_base0* _Pvector)
	{
		iterator->_Ptr = _Parg;
		return iterator;
	}

	internal static unsafe void FileIteratorCompat(std.GoogleFileTypeIterator* _Left, std.GoogleFileTypeIterator* _Right)
	{
	}

	internal static unsafe std.NarrowStringIterator* NarrowIteratorInit(std.NarrowStringIterator* iterator, sbyte* _Parg, std._Container_base0* _Pstring)
	{
		iterator->_Ptr = _Parg;
		return iterator;
	}

	internal static unsafe std.NarrowString* NarrowStringAssignCopy(std.NarrowString* str, std.NarrowString* _Right)
	{
		return Module1.NarrowStringAssignRange(str, _Right, 0u, uint.MaxValue);
	}

	internal static unsafe uint NarrowStringMaxSize(std.NarrowString* str)
	{
		return 4294967294u;
	}

	/// <summary>
	/// Works like FileListDestroyRange, but with the 88-byte stride of basic file records.
	/// </summary>
	internal static unsafe void BasicFileListDestroyRange(std.GoogleBasicFileTypeVector* list, EditorMediaLib.GoogleBasicFileType* _First, EditorMediaLib.GoogleBasicFileType* _Last)
	{
		EditorMediaLib.GoogleBasicFileType* ptr = _First;
		if (_First != _Last)
		{
			do
			{
				Module1.DestroyGoogleBasicFileType(ptr);
				ptr = (EditorMediaLib.GoogleBasicFileType*)((nint)ptr + 88);
			}
			while (ptr != _Last);
		}
	}

	internal static unsafe void BasicFileDeallocate(std.GoogleBasicFileTypeAllocator* allocator, EditorMediaLib.GoogleBasicFileType* _Ptr, uint count)
	{
		Module1.delete(_Ptr);
	}

	internal static unsafe EditorMediaLib.GoogleBasicFileType* BasicFileAllocate(std.GoogleBasicFileTypeAllocator* allocator, uint _Count)
	{
		return Module1.AllocateGoogleBasicFileTypes(_Count, 0);
	}

	internal static unsafe uint BasicFileAllocatorMaxSize(std.GoogleBasicFileTypeAllocator* allocator)
	{
		return 48806446u;
	}

	internal static unsafe std.NarrowStringIterator* NarrowIteratorAdvance(std.NarrowStringIterator* iterator, int _Off)
	{
		// Moves the pointer by _Off characters, backward when _Off is negative; no bounds are
		// checked.
		iterator->_Ptr = iterator->_Ptr + _Off;
		return iterator;
	}

	internal static unsafe std.NarrowStringConstIterator* NarrowConstIteratorInit(std.NarrowStringConstIterator* iterator, sbyte* _Parg, std._Container_base0* _Pstring)
	{
		iterator->_Ptr = _Parg;
		return iterator;
	}

	internal static unsafe int NarrowConstIteratorDistance(std.NarrowStringConstIterator* iterator, std.NarrowStringConstIterator* _Right)
	{
		// Gives the distance from _Right to this iterator in characters, cast to int; it is
		// negative when this iterator comes first.
		return (int)(iterator->_Ptr - _Right->_Ptr);
	}

	/// <summary>
	/// Reports the largest unsigned value as the limit.
	/// </summary>
	internal static unsafe uint CharAllocatorMaxSize(std.CharAllocator* allocator)
	{
		return uint.MaxValue;
	}

	internal static unsafe std.NarrowStringConstIterator* NarrowConstIteratorAdvance(std.NarrowStringConstIterator* iterator, int _Off)
	{
		iterator->_Ptr = iterator->_Ptr + _Off;
		return iterator;
	}

	internal static unsafe void NarrowConstIteratorCompat(std.NarrowStringConstIterator* _Left, std.NarrowStringConstIterator* _Right)
	{
	}

	internal static unsafe std.CharAllocator* ForwardCharAllocator(std.CharAllocator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.NarrowString* ForwardNarrowString(std.NarrowString* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.WideCharAllocator* ForwardWideCharAllocator(std.WideCharAllocator* _Arg)
	{
		return _Arg;
	}

	internal static unsafe std.WideString* ForwardWideString(std.WideString* _Arg)
	{
		return _Arg;
	}

	internal static unsafe EditorMediaLib.GoogleBasicFileType* ForwardBasicFile(EditorMediaLib.GoogleBasicFileType* _Val)
	{
		return _Val;
	}

	/// <summary>
	/// A null destination returns without constructing anything. If construction throws, the
	/// placement delete, which does nothing, runs and the exception is rethrown.
	/// </summary>
	internal static unsafe void ConstructBasicFile(std.GoogleBasicFileTypeAllocator* _Alval, EditorMediaLib.GoogleBasicFileType* _Pdest, EditorMediaLib.GoogleBasicFileType* _Src)
	{
		EditorMediaLib.GoogleBasicFileType* ptr = _Pdest;
		try
		{
			if (_Pdest == null)
			{
				return;
			}
			Module1.CopyConstructGoogleBasicFileType(_Pdest, _Src);
		}
		catch
		{
			Module1.delete((void*)ptr, (void*)_Pdest);
			throw;
		}
	}

	/// <summary>
	/// Same as ConstructBasicFile, except that the placement address is kept in its own local for
	/// the cleanup call.
	/// </summary>
	internal static unsafe void ConstructBasicFileAt(std.GoogleBasicFileTypeAllocator* _Alval, EditorMediaLib.GoogleBasicFileType* _Pdest, EditorMediaLib.GoogleBasicFileType* _Src)
	{
		EditorMediaLib.GoogleBasicFileType* ptr;
		void* place = (void*)_Pdest;
		ptr = _Pdest;
		try
		{
			if (_Pdest == null)
			{
				return;
			}
			Module1.CopyConstructGoogleBasicFileType(_Pdest, _Src);
		}
		catch
		{
			Module1.delete((void*)ptr, place);
			throw;
		}
	}

	/// <summary>
	/// Returns false for every pair of arguments, whatever they point to.
	/// </summary>
	internal static unsafe bool CharAllocatorEqual(std.CharAllocator* _Left, std.CharAllocator* _Right)
	{
		return false;
	}

	#endregion
}
