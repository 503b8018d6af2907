/*
 * Implements the small member functions of C++ style strings, vectors, shared pointers, lists and
 * trees as raw pointer arithmetic over fixed 32-bit layouts, with pointers handled as 4-byte ints.
 * A string is a 28-byte block: an inline buffer or a heap pointer at offset 0, the length at 16
 * and the capacity at 20. A vector is three words: first, last and end of storage. A shared
 * pointer is two words: the object, then the count block. Teardown routines free storage and then
 * write the empty state, so running them again frees nothing. DEBUG is defined so that
 * Debug.Assert calls in this file are compiled in.
 */
#define DEBUG

using System.Diagnostics;
using ObsaDex.SelnozoStudio.EditorInterfaces;

#pragma warning disable 1591

internal unsafe partial class Module1
{
    /// <summary>
    /// Copies *_Val into the slot at _Ptr, or does nothing when _Ptr is null. The done flag stays
    /// false only if the copy throws, and in that case the finally block releases the slot.
    /// </summary>
    internal static void _Construct(int* _Ptr, int* _Val)
    {
        int* _Ptr1 = _Ptr;
        void* _Vptr = _Ptr;
        var done = false;
        try
        {
            if (_Ptr != null)
            {
                (*_Ptr) = (*_Val);
            }

            done = true;
        }
        finally
        {
            // Reached with done still false only when an exception left the try block early.
            // Freeing here keeps a half-built slot from staying allocated.
            if (!done) delete(_Ptr1, _Vptr);
        }
    }

    /// <summary>
    /// Returns an empty tag value that callers use only to pick an overload; neither argument is
    /// read.
    /// </summary>
    internal static std._Nonscalar_ptr_iterator_tag _Iter_cat(std.ol* _Iter, int** _Val) 
    {
        return new std._Nonscalar_ptr_iterator_tag();
    }

    internal static std._Nonscalar_ptr_iterator_tag _Iter_cat(std.om* _Iter, EditorMediaLib.SnapContext** _Val) 
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }

    internal static int* _Allocate(int* __unnamed000) 
    {
        return (int*)0;
    }

    /// <summary>
    /// Copies the ints in [_First, _Last) to _Dest in one memmove and returns the pointer just past
    /// the last copied int. The allocator, the value and the tag arguments are not used.
    /// </summary>
    internal static int* _Uninit_copy(
    	int* _First, 
        int* _Last, 
        int* _Dest, 
        std.IntAllocator* __unnamed003, 
        int* __unnamed004, 
        std._Scalar_ptr_iterator_tag __unnamed005)
        
    {
    
        // The byte distance is rounded down to whole 4-byte ints. For example, _First at 100 and
        // _Last at 112 give 12 bytes, which is three ints and 12 bytes copied.
        uint _Num =  (uint)(((int)((byte*)_Last) - (int)((byte*)_First)) / 4 * 4);
        // memmove returns _Dest, so adding _Num yields the destination end, for example _Dest + 12
        // bytes in the case above.
        return (int*)((byte*)memmove((void*)_Dest, (void*)_First, _Num) + _Num);
    }

    /// <summary>
    /// Resets the string member at byte offset 4 of the element; no other member is touched.
    /// </summary>
    internal static void _Destroy(std.HotkeyInfoAllocator* _Alval, EditorMediaLib.HotkeyInfo* _Pdest) 
    {
        // The string sits 4 bytes into the element, so its own capacity word is at element offset
        // 24.
        std.NarrowString* _Str = (std.NarrowString*)((byte*)_Pdest + 4);

        if (16u <= *(uint*)((byte*)_Str + 20)) // switch to small string mode
            delete(*(void**)_Str);
        *(int*)((byte*)_Str + 20) = 15;
        *(int*)((byte*)_Str + 16) = 0;
        *(sbyte*)_Str = 0;
    }

    internal static void _Destroy(std.SnapContextAllocator* _Alval, EditorMediaLib.SnapContext* _Pdest) 
    {
    }

    internal static EditorMediaLib.SnapContext* _Unchecked(EditorMediaLib.SnapContext* _Arg) 
    {
        return _Arg;
    }

    internal static EditorMediaLib.SnapContext* _Allocate(EditorMediaLib.SnapContext* __unnamed000) 
    {
        return (EditorMediaLib.SnapContext*)0;
    }

    /// <summary>
    /// Has the same effect as the _Destroy overload above: the string at offset 4 is reset, and the
    /// element's own memory is not freed.
    /// </summary>
    internal static void destroy(std.HotkeyInfoAllocator* __unnamed000, EditorMediaLib.HotkeyInfo* _Ptr) 
    {
        std.NarrowString* _Obj = (std.NarrowString*)((byte*)_Ptr + 4);

        if (16u <= *(uint*)((byte*)_Obj + 20))
            delete(*(void**)_Obj);
        *(int*)((byte*)_Obj + 20) = 15;
        *(int*)((byte*)_Obj + 16) = 0;
        *(sbyte*)_Obj = 0;
    }

    internal static void destroy(std.SnapContextAllocator* __unnamed000, EditorMediaLib.SnapContext* _Ptr) 
    {
    }

    /// <summary>
    /// Ints need no teardown, so this overload and the other empty int and SnapContext overloads do
    /// nothing.
    /// </summary>
    internal static void _Destroy(std.IntAllocator* _Alval, int* _Pdest) 
    {
    }

    internal static void _Destroy(EditorMediaLib.HotkeyInfo* _Ptr) 
    {
        std.NarrowString* _Obj = (std.NarrowString*)((byte*)_Ptr + 4);

        if (16u <= *(uint*)((byte*)_Obj + 20))
            delete(*(void**)_Obj);
        *(int*)((byte*)_Obj + 20) = 15;
        *(int*)((byte*)_Obj + 16) = 0;
        *(sbyte*)_Obj = 0;
    }

    internal static void _Destroy(EditorMediaLib.SnapContext* _Ptr) 
    {
    }

    /// <summary>
    /// Resets the element's string the same way as destruct below, then also frees the element
    /// itself when bit 0 of the flag is set. With flag 1 the block is freed; with flag 0 it stays
    /// allocated for the caller.
    /// </summary>
    internal static void* deleting_destructor(EditorMediaLib.HotkeyInfo* a, uint __unnamed001) 
    {
        std.NarrowString* _Obj = (std.NarrowString*)((byte*)a + 4);

        if (16u <= *(uint*)((byte*)_Obj + 20))
            delete(*(void**)_Obj);
        *(int*)((byte*)_Obj + 20) = 15;
        *(int*)((byte*)_Obj + 16) = 0;
        *(sbyte*)_Obj = 0;
        if ((1 & __unnamed001) != 0)
        {
            delete((void*)a);
        }

        // The pointer is returned whether or not it was freed, so callers must not dereference it
        // after passing flag bit 0.
        return (void*)a;
    }

    internal static void destruct(EditorMediaLib.HotkeyInfo* __unnamed000) 
    {
        std.NarrowString* _Obj = (std.NarrowString*)((byte*)__unnamed000 + 4);

        if (16u <= *(uint*)((byte*)_Obj + 20))
            delete(*(void**)_Obj);
        *(int*)((byte*)_Obj + 20) = 15;
        *(int*)((byte*)_Obj + 16) = 0;
        *(sbyte*)_Obj = 0;
    }

    internal static void destroy(std.IntAllocator* __unnamed000, int* _Ptr) 
    {
    }

    internal static EditorMediaLib.SnapContext* addressof(EditorMediaLib.SnapContext* _Arg) 
    {
        return _Arg;
    }

    internal static void _Destroy(int* __unnamed000) 
    {
    }

    /// <summary>
    /// The coordinates are three consecutive doubles at byte offsets 8, 16 and 24; the first 8
    /// bytes are not read by these accessors.
    /// </summary>
    internal static double* _Ptr_x(CSMediaLib.Point* this_) 
    {
        return (double*)((byte*)this_ + 8);
    }

    internal static double* _Ptr_y(CSMediaLib.Point* this_) 
    {
        return (double*)((byte*)this_ + 16);
    }

    internal static double* _Ptr_z(CSMediaLib.Point* this_) 
    {
        return (double*)((byte*)this_ + 24);
    }

    /// <summary>
    /// Fills three consecutive int fields in order (id at 0, type at 4, media id at 8) and returns
    /// the same pointer so the call can be chained.
    /// </summary>
    internal static EditorMediaLib.ISelectionData.KeyframeInfo* _Construct(EditorMediaLib.ISelectionData.KeyframeInfo* this_, int keyId, EditorMediaLib.KeyframeType keyType, int mediaId) 
    {
        *(int*)this_ = keyId;
        *(int*)((byte*)this_ + 4) = (int)keyType;
        *(int*)((byte*)this_ + 8) = mediaId;
        return this_;
    }

    /// <summary>
    /// Here the string starts at offset 0 of the object itself, so the heap pointer is the object's
    /// first word and the capacity is at offset 20.
    /// </summary>
    internal static void _Destroy(EditorMediaLib.TransitionInfo* this_) 
    {
        // The capacity word is read as signed and compared as unsigned, so any negative value
        // would also count as heap mode.
        int* _Myres = (int*)((byte*)this_ + 20);

        if (16u <= (uint)(*_Myres))
            delete(*(void**)this_);
        *_Myres = 15;
        *(int*)((byte*)this_ + 16) = 0;
        *(sbyte*)this_ = 0;
    }

    /// <summary>
    /// Frees every string in the vector that starts at byte offset 8 and leaves that vector empty.
    /// </summary>
    internal static void _Destroy(EditorMediaLib.VisualEffectsInfo* this_) 
    {
        _Tidy((std.NarrowStringVector*)((byte*)this_ + 8));
    }

    /// <summary>
    /// Forwards the sub-object at byte offset 8 to the matching _Destroy overload.
    /// </summary>
    internal static void _Destroy(EditorMediaLib.GroupInfo* __unnamed000) 
    {
        _Destroy((boost.jf*)((byte*)__unnamed000 + 8));
    }

    /// <summary>
    /// Caption elements carry their string at byte offset 16, so its length is at 32 and its
    /// capacity at 36 relative to the element.
    /// </summary>
    internal static void _Destroy(EditorMediaLib.CaptionInfo* this_) 
    {
        std.NarrowString* _Obj = (std.NarrowString*)((byte*)this_ + 16);

        if (16u <= *(uint*)((byte*)_Obj + 20))
            delete(*(void**)_Obj);
        *(int*)((byte*)_Obj + 20) = 15;
        *(int*)((byte*)_Obj + 16) = 0;
        *(sbyte*)_Obj = 0;
    }

    /// <summary>
    /// Maps the two known managed edge kinds to their native values. Any other value fails the
    /// debug assertion and returns the default native value.
    /// </summary>
    internal static EditorMediaLib.EdgeType to_native_type(ObsaDex.SelnozoStudio.EditorInterfaces.EdgeType type) 
    {
        EditorMediaLib.EdgeType ret = default(EditorMediaLib.EdgeType);
        switch (type)
        {
            case EdgeType.EdgeExtendable:
            {
                ret = EditorMediaLib.EdgeType.EDGE_EXTENDABLE;
                break;
            }

            case EdgeType.EdgeExtended:
            {
                ret = EditorMediaLib.EdgeType.EDGE_EXTENDED;
                break;
            }

            default:
            {
                // With DEBUG defined this reports an unmapped value, and execution then continues
                // to return the default.
                Debug.Assert(false);
                break;
            }
        }

        return ret;
    }

    internal static void clear(std.aai* this_) 
    {
        clear((std.abe*)this_);
    }

    /// <summary>
    /// Grows or shrinks the string to _Newsize, padding with NUL characters. Length 5 resized to 8
    /// inserts 3 NULs; resized to 2 it erases everything from index 2.
    /// </summary>
    internal static void resize(std.NarrowString* this_, uint _Newsize) 
    {
        uint _Size = *(uint*)((byte*)this_ + 16);

        // erase with a count of uint.MaxValue removes everything from _Newsize to the end. An
        // equal size also takes this branch, which removes nothing.
        if (_Newsize <= _Size)
            erase(this_, _Newsize, uint.MaxValue);
        else
            _Insert(this_, _Newsize - _Size, (sbyte)'\0');
    }

    /// <summary>
    /// Frees the storage of a double vector and leaves all three words at zero. Doubles need no
    /// per-element teardown, so only the buffer is released.
    /// </summary>
    internal static void _Tidy(std.DoubleVector* this_) 
    {
        if (*(double**)this_ != null)
        {
            // ContainerOrphanAll runs before the buffer is released, while the container words still point at
            // live storage.
            ContainerOrphanAll((std._Container_base0*)this_);
            // The buffer is freed through the first word only; the last and end words just mark
            // positions inside it.
            delete(*(void**)this_);
        }

        *(int*)this_ = 0;
        *(int*)((byte*)this_ + 4) = 0;
        *(int*)((byte*)this_ + 8) = 0;
    }

    /// <summary>
    /// An iterator is one word; begin copies the first-element word and end copies the
    /// one-past-last word.
    /// </summary>
    internal static std.DoubleVectorIterator* begin(std.DoubleVector* this_, std.DoubleVectorIterator* _It) 
    {
        *(int*)_It = *(int*)this_;
        return _It;
    }

    internal static std.DoubleVectorIterator* end(std.DoubleVector* this_, std.DoubleVectorIterator* _It) 
    {
        *(int*)_It = *(int*)((byte*)this_ + 4);
        return _It;
    }

    internal static void destruct(std.NarrowStringVector* this_) 
    {
        _Tidy(this_);
    }

    internal static std.NarrowStringVectorIterator* begin(std.NarrowStringVector* this_, std.NarrowStringVectorIterator* _It) 
    {
        *(int*)_It = *(int*)this_;
        return _It;
    }

    internal static std.NarrowStringVectorIterator* end(std.NarrowStringVector* this_, std.NarrowStringVectorIterator* _It) 
    {
        *(int*)_It = *(int*)((byte*)this_ + 4);
        return _It;
    }

    /// <summary>
    /// Reads the two doubles of the object; first is at byte offset 8 and second at 16.
    /// </summary>
    internal static double second(GoMediaLib.ji* this_) 
    {
        return *(double*)((byte*)this_ + 16);
    }

    internal static double first(GoMediaLib.ji* this_) 
    {
        return *(double*)((byte*)this_ + 8);
    }

    /// <summary>
    /// Zeroes the 8 bytes at offset 8, sets the first byte to 1 and the second to 0, and returns
    /// the same pointer.
    /// </summary>
    internal static EditorMediaLib.aaw* _Construct(EditorMediaLib.aaw* this_) 
    {
        *(long*)((byte*)this_ + 8) = 0L;
        *(sbyte*)this_ = 1;
        *(sbyte*)((byte*)this_ + 1) = 0;
        return this_;
    }

    /// <summary>
    /// Each get returns the raw object pointer in the shared pointer's first word. The count block
    /// is not touched, so the result is not kept alive by the call.
    /// </summary>
    internal static EditorMediaLib.CursorEffectReporter* get(boost.CursorEffectReporterSharedPtr* ptr) 
        { return *(EditorMediaLib.CursorEffectReporter**)ptr; }

    internal static EditorMediaLib.ScreenMetaDataReporter* get(boost.ScreenMetaDataReporterSharedPtr* ptr) 
        { return *(EditorMediaLib.ScreenMetaDataReporter**)ptr; }

    internal static EditorMediaLib.ZoomPanReporter* get(boost.ZoomPanReporterSharedPtr* ptr) 
        { return *(EditorMediaLib.ZoomPanReporter**)ptr; }

    internal static EditorMediaLib.CalloutReporter* get(boost.CalloutReporterSharedPtr* ptr) 
        { return *(EditorMediaLib.CalloutReporter**)ptr; }

    internal static EditorMediaLib.TransitionReporter* get(boost.TransitionReporterSharedPtr* ptr) 
        { return *(EditorMediaLib.TransitionReporter**)ptr; }

    internal static EditorMediaLib.GroupReporter* get(boost.GroupReporterSharedPtr* ptr) 
        { return *(EditorMediaLib.GroupReporter**)ptr; }

    internal static EditorMediaLib.AudioEffectsReporter* get(boost.AudioEffectsReporterSharedPtr* ptr) 
        { return *(EditorMediaLib.AudioEffectsReporter**)ptr; }

    internal static EditorMediaLib.VisualEffectsReporter* get(boost.VisualEffectsReporterSharedPtr* ptr) 
        { return *(EditorMediaLib.VisualEffectsReporter**)ptr; }

    internal static EditorMediaLib.CaptionReporter* get(boost.CaptionReporterSharedPtr* ptr) 
        { return *(EditorMediaLib.CaptionReporter**)ptr; }

    internal static EditorMediaLib.StitchedMediaReporter* get(boost.StitchedMediaReporterSharedPtr* ptr) 
        { return *(EditorMediaLib.StitchedMediaReporter**)ptr; }

    internal static EditorMediaLib.ProjectState* get(boost.ProjectStateSharedPtr* ptr) 
        { return *(EditorMediaLib.ProjectState**)ptr; }

    /// <summary>
    /// Dereferencing yields the element's address, not a copy of the value.
    /// </summary>
    internal static double* deref(std.DoubleVectorConstIterator* this_) 
        { return *(double**)this_; }

    /// <summary>
    /// Advances by one 8-byte double. The pointer is stepped as an int, which relies on 4-byte
    /// pointers.
    /// </summary>
    internal static std.DoubleVectorConstIterator* increment(std.DoubleVectorConstIterator* this_) 
    {
        *(int*)this_ = *(int*)this_ + 8;
        return this_;
    }

    /// <summary>
    /// Iterators compare by address only; two iterators over different vectors are unequal unless
    /// they point at the same byte.
    /// </summary>
    internal static bool not_equal(std.DoubleVectorConstIterator* this_, std.DoubleVectorConstIterator* _Right) 
        { return *(int*)this_ != *(int*)_Right; }

    internal static EditorMediaLib.MediaReporter* arrow(boost.MediaReporterPtr* ptr) 
        { return *(EditorMediaLib.MediaReporter**)ptr; }

    internal static EditorMediaLib.MediaReporter* get(boost.MediaReporterPtr* ptr) 
        { return *(EditorMediaLib.MediaReporter**)ptr; }

    internal static std.NarrowString* deref(std.NarrowStringVectorConstIterator* this_) 
        { return *(std.NarrowString**)this_; }

    /// <summary>
    /// Steps by 28 bytes, the size of one string element, the same stride the vector teardown loops
    /// use.
    /// </summary>
    internal static std.NarrowStringVectorConstIterator* increment(std.NarrowStringVectorConstIterator* this_) 
    {
        *(int*)this_ = *(int*)this_ + 28;
        return this_;
    }

    internal static bool not_equal(std.NarrowStringVectorConstIterator* this_, std.NarrowStringVectorConstIterator* _Right) 
        { return *(int*)this_ != *(int*)_Right; }

    /// <summary>
    /// Tears down a caption vector. If it holds storage, iterators are orphaned, each 56-byte
    /// element in [first, last) is destroyed, and then the buffer is freed. In every case the three
    /// words end at zero.
    /// </summary>
    internal static void _Tidy(std.CaptionInfoVector* this_) 
    {
        if (*(EditorMediaLib.CaptionInfo**)this_ != null)
        {
            ContainerOrphanAll((std._Container_base0*)this_);
            std._Nonscalar_ptr_iterator_tag t2 = default(std._Nonscalar_ptr_iterator_tag);
            // The allocator used for the elements sits at byte offset 12, after the three vector
            // words.
            _Destroy(*(EditorMediaLib.CaptionInfo**)this_, *(EditorMediaLib.CaptionInfo**)((byte*)this_ + 4), (std.CaptionInfoAllocator*)((byte*)this_ + 12), t2);
            delete(*(void**)this_);
        }

        *(int*)this_ = 0;
        *(int*)((byte*)this_ + 4) = 0;
        *(int*)((byte*)this_ + 8) = 0;
    }

    /// <summary>
    /// Element count is the byte span divided by the 56-byte element size; a 168-byte span gives 3,
    /// and an empty vector with zero words gives 0.
    /// </summary>
    internal static uint size(std.CaptionInfoVector* this_) 
    {
        return (uint)((*(int*)((byte*)this_ + 4) - *(int*)this_) / 56);
    }

    /// <summary>
    /// Indexes by 56-byte steps from the first element. The caller must keep _Pos below size(),
    /// since nothing here compares it.
    /// </summary>
    internal static EditorMediaLib.CaptionInfo* _At(std.CaptionInfoVector* this_, uint _Pos) 
    {
        return (EditorMediaLib.CaptionInfo*)(*(byte**)this_ + _Pos * 56);
    }

    internal static EditorMediaLib.ITrackController* get(boost.TrackControllerPtr* ptr) 
    {
        return *(EditorMediaLib.ITrackController**)ptr;
    }

    internal static EditorMediaLib.ITransitionController* get(boost.TransitionControllerPtr* ptr) 
    {
        return *(EditorMediaLib.ITransitionController**)ptr;
    }

    internal static EditorMediaLib.IGroupController* get(boost.GroupControllerPtr* ptr) 
    {
        return *(EditorMediaLib.IGroupController**)ptr;
    }

    internal static EditorMediaLib.ITrimController* get(boost.TrimControllerPtr* ptr) 
    {
        return *(EditorMediaLib.ITrimController**)ptr;
    }

    internal static EditorMediaLib.IMediaController* get(boost.MediaControllerPtr* ptr) 
    {
        return *(EditorMediaLib.IMediaController**)ptr;
    }

    internal static EditorMediaLib.ICursorEffectsController* get(boost.CursorEffectsControllerPtr* ptr) 
    {
        return *(EditorMediaLib.ICursorEffectsController**)ptr;
    }

    /// <summary>
    /// Forwards to the assign overload of the base layout and returns the left side, so assignments
    /// can be chained.
    /// </summary>
    internal static std.aah* assign(std.aah* this_, std.aah* _Right) 
    {
        assign((std.abd*)this_, (std.abd*)_Right);
        return this_;
    }

    /// <summary>
    /// Makes an empty shared pointer by zeroing both the object word and the count word; no count
    /// is released, so this must only run on uninitialised or already released memory.
    /// </summary>
    internal static boost.AudioEffectsBehaviorSharedPtr* empty_init(boost.AudioEffectsBehaviorSharedPtr* ptr) 
    {
        *(int*)ptr = 0;
        *(int*)((byte*)ptr + 4) = 0;
        return ptr;
    }

    internal static EditorMediaLib.IAudioEffectsBehavior* get(boost.AudioEffectsBehaviorSharedPtr* ptr) 
    {
        return *(EditorMediaLib.IAudioEffectsBehavior**)ptr;
    }

    internal static boost.CursorEffectsBehaviorSharedPtr* empty_init(boost.CursorEffectsBehaviorSharedPtr* ptr) 
    {
        *(int*)ptr = 0;
        *(int*)((byte*)ptr + 4) = 0;
        return ptr;
    }

    internal static EditorMediaLib.ICursorEffectsBehavior* get(boost.CursorEffectsBehaviorSharedPtr* ptr) 
    {
        return *(EditorMediaLib.ICursorEffectsBehavior**)ptr;
    }

    internal static EditorMediaLib.ICaptionController* get(boost.CaptionControllerPtr* ptr) 
    {
        return *(EditorMediaLib.ICaptionController**)ptr;
    }

    internal static boost.SourceBinControllerSharedPtr* empty_init(boost.SourceBinControllerSharedPtr* ptr) 
    {
        *(int*)ptr = 0;
        *(int*)((byte*)ptr + 4) = 0;
        return ptr;
    }

    internal static EditorMediaLib.ISourceBinController* get(boost.SourceBinControllerSharedPtr* ptr) 
    {
        return *(EditorMediaLib.ISourceBinController**)ptr;
    }

    internal static boost.InterpolaterBehaviorSharedPtr* empty_init(boost.InterpolaterBehaviorSharedPtr* ptr) 
    {
        *(int*)ptr = 0;
        *(int*)((byte*)ptr + 4) = 0;
        return ptr;
    }

    internal static EditorMediaLib.IInterpolaterBehavior* get(boost.InterpolaterBehaviorSharedPtr* ptr) 
    {
        return *(EditorMediaLib.IInterpolaterBehavior**)ptr;
    }

    /// <summary>
    /// Behaves like the one-argument resize, but pads with _Ch instead of NUL. Length 3 resized to
    /// 6 with 'x' appends "xxx".
    /// </summary>
    internal static void resize(std.NarrowString* this_, uint _Newsize, sbyte _Ch) 
    {
        uint _Size = *(uint*)((byte*)this_ + 16);

        if (_Newsize <= _Size)
            erase(this_, _Newsize, uint.MaxValue);
        else
            _Insert(this_, _Newsize - _Size, _Ch);
    }

    /// <summary>
    /// Performs the same steps as _Tidy for double vectors: orphan, free the buffer, then zero all
    /// three words.
    /// </summary>
    internal static void destruct(std.DoubleVector* this_) 
    {
        if (*(double**)this_ != null)
        {
            ContainerOrphanAll((std._Container_base0*)this_);
            delete(*(void**)this_);
        }

        *(int*)this_ = 0;
        *(int*)((byte*)this_ + 4) = 0;
        *(int*)((byte*)this_ + 8) = 0;
    }

    internal static void destruct(std.abi* this_) 
    {
    }

    /// <summary>
    /// Releases every string and then the buffer of a string vector. Each string is reset before
    /// the buffer is freed, because the heap blocks owned by heap-mode strings are reachable only
    /// through the elements.
    /// </summary>
    internal static void _Tidy(std.NarrowStringVector* this_) 
    {
        if (*((std.NarrowString**)this_) != null)
        {
            ContainerOrphanAll((std._Container_base0*)this_);
            std.NarrowString* _Last = *((std.NarrowString**)((byte*)this_ + 4));
            std.NarrowString* ptr = *((std.NarrowString**)this_);

            // An allocated but empty vector has first equal to last, so the loop is skipped and
            // only the buffer is freed.
            if (ptr != _Last)
            {
                do
                {
                    if (16u <= *(uint*)((byte*)ptr + 20))
                        delete(*(void**)ptr);
                    *(int*)((byte*)ptr + 20) = 15;
                    *(int*)((byte*)ptr + 16) = 0;
                    *(sbyte*)ptr = 0;
                    // Moves to the next 28-byte element. The loop ends exactly at _Last, so last
                    // must lie a whole number of elements past first.
                    ptr = (std.NarrowString*)((byte*)ptr + 28);
                } while (ptr != _Last);
            }

            // The buffer is freed only after all elements, since the loop reads every element
            // inside it.
            delete(*(void**)this_);
        }

        *(int*)this_ = 0;
        *(int*)((byte*)this_ + 4) = 0;
        *(int*)((byte*)this_ + 8) = 0;
    }

    internal static void destruct(std.abj* this_) 
    {
    }

    /// <summary>
    /// The allocator carries no state, so a copy is represented by the same pointer.
    /// </summary>
    internal static std.NarrowStringAllocator* select_on_container_copy_construction(std.NarrowStringAllocator* this_) 
        { return this_; }

    internal static std.NarrowStringAllocator* assign(std.NarrowStringAllocator* this_, std.NarrowStringAllocator* arg1) 
        { return this_; }

    /// <summary>
    /// These overloads take a pointer to a pointer to the shared pointer and perform no work, so no
    /// count is released through them.
    /// </summary>
    internal static void destruct(boost.CursorEffectReporterSharedPtr*** ptr) 
        {  }

    internal static void destruct(boost.ScreenMetaDataReporterSharedPtr*** ptr) 
        {  }

    internal static void destruct(boost.ZoomPanReporterSharedPtr*** ptr) 
        {  }

    internal static void destruct(boost.CalloutReporterSharedPtr*** ptr) 
        {  }

    internal static void destruct(boost.TransitionReporterSharedPtr*** ptr) 
        {  }

    internal static void destruct(boost.GroupReporterSharedPtr*** ptr) 
        {  }

    internal static void destruct(boost.AudioEffectsReporterSharedPtr*** ptr) 
        {  }

    internal static void destruct(boost.VisualEffectsReporterSharedPtr*** ptr) 
        {  }

    internal static void destruct(boost.CaptionReporterSharedPtr*** ptr) 
        {  }

    internal static void destruct(boost.StitchedMediaReporterSharedPtr*** ptr) 
        {  }

    /// <summary>
    /// Exchanges two shared pointers word by word: first the object pointers, then the count-block
    /// pointers at offset 4. Neither count changes, since ownership only moves between the two
    /// slots.
    /// </summary>
    internal static void swap(boost.ProjectStateSharedPtr* this_, boost.ProjectStateSharedPtr* other) 
    {
        EditorMediaLib.ProjectState* tmp = *(EditorMediaLib.ProjectState**)this_;
        *(EditorMediaLib.ProjectState**)this_ = *(EditorMediaLib.ProjectState**)other;
        *(EditorMediaLib.ProjectState**)other = tmp;
        // The count blocks must move with their objects; swapping only the first words would pair
        // each object with the other's count.
        boost.detail.sp_counted_base* tmp_pi = *(boost.detail.sp_counted_base**)((byte*)other + 4);
        *(boost.detail.sp_counted_base**)((byte*)other + 4) = *(boost.detail.sp_counted_base**)((byte*)this_ + 4);
        *(boost.detail.sp_counted_base**)((byte*)this_ + 4) = tmp_pi;
    }

    internal static bool equal(std.DoubleVectorConstIterator* this_, std.DoubleVectorConstIterator* _Right) 
        { return *(int*)this_ == *(int*)_Right; }

    /// <summary>
    /// Stores only the element address; the container argument is not recorded.
    /// </summary>
    internal static std.DoubleVectorIterator* _Construct(std.DoubleVectorIterator* this_, double* _Parg, std._Container_base0* _Pvector) 
    {
        *(double**)this_ = _Parg;
        return this_;
    }

    internal static void destruct(boost.MediaReporterPtr*** ptr) 
        {  }

    internal static bool equal(std.NarrowStringVectorConstIterator* this_, std.NarrowStringVectorConstIterator* _Right) 
        { return *(int*)this_ == *(int*)_Right; }

    internal static std.NarrowStringVectorIterator* _Construct(std.NarrowStringVectorIterator* this_, std.NarrowString* _Parg, std._Container_base0* _Pvector) 
    {
        *(std.NarrowString**)this_ = _Parg;
        return this_;
    }

    internal static void destruct(std.CaptionInfoVector* this_) 
    {
        if (*(EditorMediaLib.CaptionInfo**)this_ != null)
        {
            ContainerOrphanAll((std._Container_base0*)this_);
            std._Nonscalar_ptr_iterator_tag t2 = default(std._Nonscalar_ptr_iterator_tag);
            _Destroy(*(EditorMediaLib.CaptionInfo**)this_, *(EditorMediaLib.CaptionInfo**)((byte*)this_ + 4), (std.CaptionInfoAllocator*)((byte*)this_ + 12), t2);
            delete(*(void**)this_);
        }

        *(int*)this_ = 0;
        *(int*)((byte*)this_ + 4) = 0;
        *(int*)((byte*)this_ + 8) = 0;
    }

    internal static void destruct(std.abs* this_) 
        {  }

    internal static void destruct(boost.TrackControllerPtr*** ptr) 
        {  }

    internal static std.abt* _Make_iter(std.abc* this_, std.abt* _It) 
    {
        *(int*)_It = *(int*)this_;
        return _It;
    }

    internal static void destruct(std.abc* ptr) 
        { _Tidy(ptr); }

    /// <summary>
    /// Frees the block whose pointer is in the first word and leaves that word unchanged.
    /// </summary>
    internal static void destruct(std.abu* ptr) 
    {
        delete(*(void**)ptr);
    }

    internal static void destruct(boost.TransitionControllerPtr*** ptr) 
        {  }

    internal static void destruct(boost.GroupControllerPtr*** ptr) 
        {  }

    internal static void destruct(boost.TrimControllerPtr*** ptr) 
        {  }

    internal static void destruct(boost.MediaControllerPtr*** ptr) 
        {  }

    internal static void destruct(boost.CursorEffectsControllerPtr*** ptr) 
        {  }

    /// <summary>
    /// Frees the block whose pointer is held at byte offset 4. The word is not cleared afterward,
    /// so calling this twice would pass the same pointer to delete again.
    /// </summary>
    internal static void destruct(std.aby* this_) 
    {
        delete(*(void**)((byte*)this_ + 4));
    }

    internal static std.abv* get_allocator(std.abv* this_) 
        { return this_; }

    internal static void destruct(std.acc* this_) 
    {
        delete(*(void**)((byte*)this_ + 4));
    }

    internal static std.abz* get_allocator(std.abz* this_) {
        return this_;
    }

    internal static void destruct(boost.AudioEffectsBehaviorSharedPtr*** ptr) 
        {  }

    /// <summary>
    /// Follows the same two-step exchange as the ProjectState swap: the object words, then the
    /// count words at offset 4.
    /// </summary>
    internal static void swap(boost.AudioEffectsBehaviorSharedPtr* this_, boost.AudioEffectsBehaviorSharedPtr* other) 
    {
        EditorMediaLib.IAudioEffectsBehavior* tmp = *(EditorMediaLib.IAudioEffectsBehavior**)this_;
        *(EditorMediaLib.IAudioEffectsBehavior**)this_ = *(EditorMediaLib.IAudioEffectsBehavior**)other;
        *(EditorMediaLib.IAudioEffectsBehavior**)other = tmp;
        boost.detail.sp_counted_base* tmp_pi = *(boost.detail.sp_counted_base**)((byte*)other + 4);
        *(boost.detail.sp_counted_base**)((byte*)other + 4) = *(boost.detail.sp_counted_base**)((byte*)this_ + 4);
        *(boost.detail.sp_counted_base**)((byte*)this_ + 4) = tmp_pi;
    }

    internal static void destruct(boost.CursorEffectsBehaviorSharedPtr*** ptr) 
        {  }

    internal static void swap(boost.CursorEffectsBehaviorSharedPtr* this_, boost.CursorEffectsBehaviorSharedPtr* other) 
    {
        EditorMediaLib.ICursorEffectsBehavior* tmp = *(EditorMediaLib.ICursorEffectsBehavior**)this_;
        *(EditorMediaLib.ICursorEffectsBehavior**)this_ = *(EditorMediaLib.ICursorEffectsBehavior**)other;
        *(EditorMediaLib.ICursorEffectsBehavior**)other = tmp;
        boost.detail.sp_counted_base* tmp_pi = *(boost.detail.sp_counted_base**)((byte*)other + 4);
        *(boost.detail.sp_counted_base**)((byte*)other + 4) = *(boost.detail.sp_counted_base**)((byte*)this_ + 4);
        *(boost.detail.sp_counted_base**)((byte*)this_ + 4) = tmp_pi;
    }

    internal static void destruct(boost.CaptionControllerPtr*** ptr) 
        {  }

    internal static void destruct(boost.SourceBinControllerSharedPtr*** ptr) 
        {  }

    internal static void swap(boost.SourceBinControllerSharedPtr* this_, boost.SourceBinControllerSharedPtr* other) 
    {
        EditorMediaLib.ISourceBinController* tmp = *(EditorMediaLib.ISourceBinController**)this_;
        *(EditorMediaLib.ISourceBinController**)this_ = *(EditorMediaLib.ISourceBinController**)other;
        *(EditorMediaLib.ISourceBinController**)other = tmp;
        boost.detail.sp_counted_base* tmp_pi = *(boost.detail.sp_counted_base**)((byte*)other + 4);
        *(boost.detail.sp_counted_base**)((byte*)other + 4) = *(boost.detail.sp_counted_base**)((byte*)this_ + 4);
        *(boost.detail.sp_counted_base**)((byte*)this_ + 4) = tmp_pi;
    }

    internal static void destruct(boost.InterpolaterBehaviorSharedPtr*** ptr) 
        {  }

    internal static void swap(boost.InterpolaterBehaviorSharedPtr* this_, boost.InterpolaterBehaviorSharedPtr* other) 
    {
        EditorMediaLib.IInterpolaterBehavior* tmp = *(EditorMediaLib.IInterpolaterBehavior**)this_;
        *(EditorMediaLib.IInterpolaterBehavior**)this_ = *(EditorMediaLib.IInterpolaterBehavior**)other;
        *(EditorMediaLib.IInterpolaterBehavior**)other = tmp;
        boost.detail.sp_counted_base* tmp_pi = *(boost.detail.sp_counted_base**)((byte*)other + 4);
        *(boost.detail.sp_counted_base**)((byte*)other + 4) = *(boost.detail.sp_counted_base**)((byte*)this_ + 4);
        *(boost.detail.sp_counted_base**)((byte*)this_ + 4) = tmp_pi;
    }

    /// <summary>
    /// Doubles need no per-element teardown, so destroying a range of them does nothing.
    /// </summary>
    internal static void _Destroy_range(std.DoubleVector* this_, double* _First, double* _Last) 
    {
    }

    /// <summary>
    /// The count argument is ignored; the whole block is released by its start address.
    /// </summary>
    internal static void deallocate(std.DoubleAllocator* this_, double* _Ptr, uint __unnamed001) 
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Resets each 28-byte string in [_First, _Last) without freeing the range's own storage.
    /// Heap-mode strings, those with capacity 16 or more, have their buffers freed.
    /// </summary>
    internal static void _Destroy_range(std.NarrowStringVector* this_, std.NarrowString* _First, std.NarrowString* _Last) 
    {
        if (_First != _Last)
        {
            do
            {
                if (16u <= *(uint*)((byte*)_First + 20))
                    delete(*(void**)_First);
                *(int*)((byte*)_First + 20) = 15;
                *(int*)((byte*)_First + 16) = 0;
                *(sbyte*)_First = 0;
                _First = (std.NarrowString*)((byte*)_First + 28);
            } while (_First != _Last);
        }
    }

    internal static void deallocate(std.NarrowStringAllocator* this_, std.NarrowString* _Ptr, uint __unnamed001) 
    {
        delete((void*)_Ptr);
    }

    internal static std.DoubleVectorConstIterator* _Construct(std.DoubleVectorConstIterator* this_, double* _Parg, std._Container_base0* _Pvector) 
    {
        *(double**)this_ = _Parg;
        return this_;
    }

    internal static void _Compat(std.DoubleVectorConstIterator* this_, std.DoubleVectorConstIterator* __unnamed000) 
    {
    }

    internal static std.NarrowStringVectorConstIterator* _Construct(std.NarrowStringVectorConstIterator* this_, std.NarrowString* _Parg, std._Container_base0* _Pvector) 
    {
        *(std.NarrowString**)this_ = _Parg;
        return this_;
    }

    internal static void _Compat(std.NarrowStringVectorConstIterator* this_, std.NarrowStringVectorConstIterator* __unnamed000) 
    {
    }

    /// <summary>
    /// Destroys the caption elements in [_First, _Last) with the allocator at offset 12, but does
    /// not free their storage.
    /// </summary>
    internal static void _Destroy_range(std.CaptionInfoVector* this_, EditorMediaLib.CaptionInfo* _First, EditorMediaLib.CaptionInfo* _Last) 
    {
        std._Nonscalar_ptr_iterator_tag t = default(std._Nonscalar_ptr_iterator_tag);
        _Destroy(_First, _Last, (std.CaptionInfoAllocator*)((byte*)this_ + 12), t);
    }

    internal static void deallocate(std.CaptionInfoAllocator* this_, EditorMediaLib.CaptionInfo* _Ptr, uint __unnamed001) 
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// A list node keeps its next pointer at offset 0 and its previous pointer at offset 4. These
    /// return the field addresses so callers can relink nodes in place.
    /// </summary>
    internal static std.acn._Node** _Nextnode(std.acn._Node* _Pnode) 
        { return (std.acn._Node**)_Pnode; }

    internal static std.acn._Node** _Prevnode(std.acn._Node* _Pnode) 
        { return (std.acn._Node**)((byte*)_Pnode + 4); }

    internal static std.acn* _Construct(std.acn* this_, std.NarrowStringAllocator* _Al) 
        { return this_; }

    internal static void deallocate(std.aco* this_, std.acn._Node* _Ptr, uint __unnamed001) 
    {
        delete((void*)_Ptr);
    }

    /// <summary>
    /// Forwards the count to the _Allocate overload for this node type; the null argument only
    /// selects that overload.
    /// </summary>
    internal static std.acn._Node* allocate(std.aco* this_, uint _Count) 
    {
        return _Allocate(_Count, (std.acn._Node*)null);
    }

    internal static std.zo* end(std.abd* this_, std.zo* _It) 
    {
        *(int*)_It = *(int*)((byte*)this_ + 4);
        return _It;
    }

    internal static std.zq* _Unchecked(std.abd* this_, std.zq* _It) 
        { return _It; }

    internal static std.abv* assign(std.abv* this_, std.abv* arg1) 
        { return this_; }

    internal static void deallocate(std.acp* this_, std.acq._Node* _Ptr, uint __unnamed001) 
    {
        delete((void*)_Ptr);
    }

    internal static std.acr* end(std.abe* this_, std.acr* _It) 
    {
        *(int*)_It = *(int*)((byte*)this_ + 4);
        return _It;
    }

    internal static std.abz* assign(std.abz* this_, std.abz* arg1) 
        { return this_; }

    internal static void deallocate(std.acs* this_, std.act._Node* _Ptr, uint __unnamed001) 
    {
        delete((void*)_Ptr);
    }

    internal static std.abt* _Construct(std.abt* this_, std.acn._Node* _Pnode, std.abu* _Plist) 
    {
        *(std.acn._Node**)this_ = _Pnode;
        return this_;
    }

    /// <summary>
    /// Unlike the vectors, this container stores its element count directly as the word at offset
    /// 8.
    /// </summary>
    internal static uint size(std.abd* this_) 
    {
        return *(uint*)((byte*)this_ + 8);
    }

    /// <summary>
    /// The container word at offset 4 points to the head node. Its left, parent and right fields
    /// (offsets 0, 4 and 8) hold the leftmost node, the root and the rightmost node, which these
    /// three accessors return.
    /// </summary>
    internal static std.acq._Node** _Lmost(std.abd* this_) 
    {
        return (std.acq._Node**)*(byte**)((byte*)this_ + 4);
    }

    internal static std.acq._Node** _Rmost(std.abd* this_) 
    {
        return (std.acq._Node**)(*(byte**)((byte*)this_ + 4) + 8);
    }

    internal static std.acq._Node** _Root(std.abd* this_) 
    {
        return (std.acq._Node**)(*(byte**)((byte*)this_ + 4) + 4);
    }

    /// <summary>
    /// Nodes of this layout keep the color byte at 32 and the nil flag at 33; the value starts at
    /// 16.
    /// </summary>
    internal static sbyte* _Color(std.acq._Node* _Pnode) 
        { return (sbyte*)((byte*)_Pnode + 32); }

    internal static sbyte* _Isnil(std.acq._Node* _Pnode) 
        { return (sbyte*)((byte*)_Pnode + 33); }

    internal static std.acq._Node** _Left(std.acq._Node* _Pnode) 
        { return (std.acq._Node**)_Pnode; }

    internal static std.acq._Node** _Parent(std.acq._Node* _Pnode) 
        { return (std.acq._Node**)((byte*)_Pnode + 4); }

    internal static std.acq._Node** _Right(std.acq._Node* _Pnode) 
        { return (std.acq._Node**)((byte*)_Pnode + 8); }

    internal static std.acq* _Construct(std.acq* this_, std.zq* _Parg, std.abv* _Al) 
    {
        std.zq _Arg = *_Parg;
        return this_;
    }

    internal static std.acq._Node* allocate(std.acp* this_, uint _Count) 
    {
        return _Allocate(_Count, (std.acq._Node*)null);
    }

    internal static std.zo* _Construct(std.zo* this_, std.acq._Node* _Pnode, std.aby* _Plist) 
    {
        *(std.acq._Node**)this_ = _Pnode;
        return this_;
    }

    internal static bool equal(std.zo* this_, std.zo* _Right) 
        { return *(int*)this_ == *(int*)_Right; }

    internal static bool not_equal(std.zo* this_, std.zo* _Right) 
        { return *(int*)this_ != *(int*)_Right; }

    internal static std.act._Node** _Lmost(std.abe* this_) 
    {
        return (std.act._Node**)*(byte**)((byte*)this_ + 4);
    }

    internal static sbyte* _Color(std.act._Node* _Pnode) 
        { return (sbyte*)((byte*)_Pnode + 28); }

    internal static sbyte* _Isnil(std.act._Node* _Pnode) 
        { return (sbyte*)((byte*)_Pnode + 29); }

    internal static std.act._Node** _Left(std.act._Node* _Pnode) 
        { return (std.act._Node**)_Pnode; }

    internal static std.act._Node** _Parent(std.act._Node* _Pnode) 
        { return (std.act._Node**)((byte*)_Pnode + 4); }

    internal static std.act._Node** _Right(std.act._Node* _Pnode) 
        { return (std.act._Node**)((byte*)_Pnode + 8); }

    internal static std.act* _Construct(std.act* this_, std.zr* _Parg, std.abz* _Al) 
    {
        std.zr _Arg = *_Parg;
        return this_;
    }

    internal static std.act._Node* allocate(std.acs* this_, uint _Count) 
    {
        return _Allocate(_Count, (std.act._Node*)null);
    }

    internal static std.acr* _Construct(std.acr* this_, std.act._Node* _Pnode, std.acc* _Plist) 
    {
        *(std.act._Node**)this_ = _Pnode;
        return this_;
    }

    internal static bool equal(std.zp* this_, std.zp* _Right) 
        { return *(int*)this_ == *(int*)_Right; }

    internal static bool not_equal(std.zp* this_, std.zp* _Right) 
        { return *(int*)this_ != *(int*)_Right; }

    internal static std.zn* _Construct(std.zn* this_, std.acn._Node* _Pnode, std.abu* _Plist) 
    {
        *(std.acn._Node**)this_ = _Pnode;
        return this_;
    }

    /// <summary>
    /// Frees the subtree under _Rootnode without rebalancing. It recurses on each right child and
    /// walks the left spine in a loop, so the recursion depth follows the right-child chain, not
    /// the whole tree.
    /// </summary>
    internal static void _Erase(std.abd* this_, std.acq._Node* _Rootnode) 
    {
        std.acq._Node* _Pnode = _Rootnode;
        // A nonzero nil flag marks the head node, which stands in for every empty child, so
        // reaching it ends the walk; the head itself is never freed here.
        while (*(sbyte*)((byte*)_Pnode + 33) == 0)
        {
            // The right subtree must be released before the node is freed, because its pointer is
            // read from the node.
            _Erase(this_, *(std.acq._Node**)((byte*)_Pnode + 8));
            _Pnode = *(std.acq._Node**)_Pnode;
            // The left child is saved in _Pnode before the node is freed, so the loop never reads
            // freed memory.
            delete((void*)_Rootnode);
            _Rootnode = _Pnode;
        }
    }

    /// <summary>
    /// Gives the address of the stored value in place, so callers can read or change it without a
    /// copy.
    /// </summary>
    internal static std.adt* _Myval(std.acq._Node* _Pnode) 
        { return (std.adt*)((byte*)_Pnode + 16); }

    internal static std.adu* _Construct(std.adu* this_, std.zq _Parg) 
        { return this_; }

    /// <summary>
    /// Advances to the next node in order through _Inc and returns the same iterator, like a prefix
    /// ++.
    /// </summary>
    internal static std.zo* increment(std.zo* this_) 
    {
        _Inc((std.adv*)this_);
        return this_;
    }

    internal static std.adv* _Construct(std.adv* this_, std.acq._Node* _Pnode, std.aby* _Plist) 
    {
        *(std.acq._Node**)this_ = _Pnode;
        return this_;
    }

    internal static std.acq._Node* _Mynode(std.adv* this_) 
        { return *(std.acq._Node**)this_; }

    /// <summary>
    /// Uses the same right-recursive, left-iterative walk as the other _Erase, on nodes whose nil
    /// flag is at offset 29.
    /// </summary>
    internal static void _Erase(std.abe* this_, std.act._Node* _Rootnode) 
    {
        std.act._Node* _Pnode = _Rootnode;
        while (*(sbyte*)((byte*)_Pnode + 29) == 0)
        {
            _Erase(this_, *(std.act._Node**)((byte*)_Pnode + 8));
            _Pnode = *(std.act._Node**)_Pnode;
            delete((void*)_Rootnode);
            _Rootnode = _Pnode;
        }
    }

    internal static std.act._Node** _Rmost(std.abe* this_) 
    {
        return (std.act._Node**)(*(byte**)((byte*)this_ + 4) + 8);
    }

    internal static std.act._Node** _Root(std.abe* this_) 
    {
        return (std.act._Node**)(*(byte**)((byte*)this_ + 4) + 4);
    }

    /// <summary>
    /// In this node layout the value starts at offset 12 and the color and nil bytes follow at 28
    /// and 29.
    /// </summary>
    internal static std.adw* _Myval(std.act._Node* _Pnode) 
        { return (std.adw*)((byte*)_Pnode + 12); }

    internal static std.adx* _Construct(std.adx* this_, std.zr _Parg) 
        { return this_; }
}
#pragma warning restore 1591
