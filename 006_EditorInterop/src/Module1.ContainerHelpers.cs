/*
 * Low-level helpers that work on raw memory laid out as three-word vectors: a begin pointer at
 * offset 0, an end pointer at offset 4, a capacity-end pointer at offset 8 and an allocator at
 * offset 12. Elements are 4-byte ints, 24-byte SnapContext records or 32-byte HotkeyInfo records.
 * Size and capacity come from pointer differences divided by the element size, and growth adds
 * half the current capacity. Copy, move and destroy helpers come in untagged forms that build an
 * iterator-category tag and call the tagged overload. Shared-pointer holders are two words, an
 * object pointer and a count-block pointer, and their swap helpers exchange both words; the
 * remaining members are identity pass-throughs, raw pointer swaps and empty bodies.
 */
using EditorMediaLib;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;

internal partial class Module1
{
    /// <summary>
    /// Returns the end position of a SnapContext vector by copying the end word at offset 4 into
    /// the caller's iterator storage. The iterator is a single pointer word, so nothing tying it to
    /// the vector is stored. The same _Result pointer is returned so the call can be chained.
    /// </summary>
    internal unsafe static std.SnapContextConstIterator* SnapContextVectorEnd(std.SnapContextVector* _Vec, std.SnapContextConstIterator* _Result)
    {
        *(int*)_Result = *(int*)((byte*)_Vec + 4);
        return _Result;
    }
    internal unsafe static uint SnapContextVectorSize(std.SnapContextVector* _Vec)
    {
        // Each SnapContext takes 24 bytes, so the count is the byte distance from begin to end
        // divided by 24. For example, begin 0x1000 and end 0x1048 are 72 bytes apart, which gives
        // 3. A fresh or tidied vector has both words at 0 and yields 0.
        uint result = (uint)((*(int*)((byte*)_Vec + 4) - *(int*)_Vec) / 24);
        return result;
    }
    /// <summary>
    /// Releases the SnapContext buffer and resets the vector to the empty state. Elements are not
    /// cleaned up one by one first, because the SnapContext destroy helpers below have empty
    /// bodies.
    /// </summary>
    internal unsafe static void SnapContextVectorTidy(std.SnapContextVector* _Vec)
    {
        // The buffer is freed only when the begin word is nonzero. All three words are then
        // zeroed, so a second call on the same vector finds 0 and skips the delete.
        if (*(int*)_Vec != 0)
        {
            // ContainerOrphanAll runs on the container before its buffer is freed, while the pointer at offset 0
            // is still valid.
            ContainerOrphanAll((std._Container_base0*)_Vec);
            delete((void*)*(int*)_Vec);
        }
        *(int*)_Vec = 0;
        *(int*)((byte*)_Vec + 4) = 0;
        *(int*)((byte*)_Vec + 8) = 0;
    }
    /// <summary>
    /// Puts an empty vector into raw storage at _Where by zeroing its begin, end and capacity-end
    /// words. _Al is not read. The result is the same state that SnapContextVectorTidy leaves
    /// behind.
    /// </summary>
    internal unsafe static std.SnapContextVectorValue* ConstructSnapContextVectorValue(std.SnapContextVectorValue* _Where, std.SnapContextAllocator* _Al)
    {
        *(int*)_Where = 0;
        *(int*)((byte*)_Where + 4) = 0;
        *(int*)((byte*)_Where + 8) = 0;
        return _Where;
    }
    /// <summary>
    /// Changes nothing in the value. Any buffer the value still holds is not freed here; freeing
    /// happens in SnapContextVectorTidy.
    /// </summary>
    internal unsafe static void DestroySnapContextVectorValue(std.SnapContextVectorValue* _Where)
    {
    }
    /// <summary>
    /// Assignment copies nothing and returns _Left unchanged. This matches an allocator with no
    /// state: SnapContextAllocatorEquals always reports true and SnapContextAllocatorNotEqual
    /// always reports false.
    /// </summary>
    [SpecialName]
    internal unsafe static std.SnapContextAllocator* AssignSnapContextAllocator(std.SnapContextAllocator* _Left, std.SnapContextAllocator* _Right)
    {
        return _Left;
    }
    /// <summary>
    /// Two const iterators count as equal when their single pointer words match. The code does not
    /// check whether they came from the same vector.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool SnapContextConstIteratorEquals(std.SnapContextConstIterator* _Left, std.SnapContextConstIterator* _Right)
    {
        return *(int*)_Left == *(int*)_Right;
    }
    /// <summary>
    /// Only the element pointer _Parg is stored as the iterator's one word. _Pvector is dropped, so
    /// the iterator carries no link to its container.
    /// </summary>
    internal unsafe static std.SnapContextIterator* ConstructSnapContextIterator(std.SnapContextIterator* _This, EditorMediaLib.SnapContext* _Parg, std._Container_base0* _Pvector)
    {
        *(EditorMediaLib.SnapContext**)_This = _Parg;
        return _This;
    }
    /// <summary>
    /// This holder destroy hook and its overloads below have empty bodies. The pointer they receive
    /// and its target stay as they are.
    /// </summary>
    internal unsafe static void DestroyPointerHolder(boost.QuizBehaviorUniquePtr** _Right)
    {
    }
    internal unsafe static void DestroyPointerHolder(boost.QuizBehaviorSharedPtr** _Right)
    {
    }
    /// <summary>
    /// Exchanges two shared-pointer holders word by word: the object pointer at offset 0 and the
    /// count-block pointer at offset 4 trade places. Reference counts are not changed. No update is
    /// needed, because each object keeps the same number of owners and only the holder that owns it
    /// changes.
    /// </summary>
    internal unsafe static void SwapSharedPtr(boost.QuizBehaviorSharedPtr* _Left, boost.QuizBehaviorSharedPtr* _Right)
    {
        // The left object pointer is saved first, since the next line overwrites it with the right
        // one.
        EditorMediaLib.IQuizBehavior* ptr = *(EditorMediaLib.IQuizBehavior**)_Left;
        *(int*)_Left = *(int*)_Right;
        *(EditorMediaLib.IQuizBehavior**)_Right = ptr;
        // The count block is exchanged the same way, this time with rhs holding the right side as
        // the temporary.
        boost.detail.sp_counted_base* rhs = *(boost.detail.sp_counted_base**)((byte*)_Right + 4);
        *(int*)((byte*)_Right + 4) = *(int*)((byte*)_Left + 4);
        *(boost.detail.sp_counted_base**)((byte*)_Left + 4) = rhs;
    }
    internal unsafe static void DestroyPointerHolder(boost.RemoveBehaviorUniquePtr** _Right)
    {
    }
    internal unsafe static void DestroyPointerHolder(boost.RemoveBehaviorHolder** _Right)
    {
    }
    internal unsafe static void DestroyPointerHolder(boost.RemoveBehaviorSharedPtr** _Right)
    {
    }
    /// <summary>
    /// Same two-word swap as the IQuizBehavior holder version, here for IRemoveBehavior holders.
    /// The object pointer and the count block both change sides.
    /// </summary>
    internal unsafe static void SwapSharedPtr(boost.RemoveBehaviorSharedPtr* _Left, boost.RemoveBehaviorSharedPtr* _Right)
    {
        EditorMediaLib.IRemoveBehavior* ptr = *(EditorMediaLib.IRemoveBehavior**)_Left;
        *(int*)_Left = *(int*)_Right;
        *(EditorMediaLib.IRemoveBehavior**)_Right = ptr;
        boost.detail.sp_counted_base* rhs = *(boost.detail.sp_counted_base**)((byte*)_Right + 4);
        *(int*)((byte*)_Right + 4) = *(int*)((byte*)_Left + 4);
        *(boost.detail.sp_counted_base**)((byte*)_Left + 4) = rhs;
    }
    internal unsafe static void DestroyPointerHolder(boost.StitchedMediaControllerSharedPtr** _Right)
    {
    }
    /// <summary>
    /// Same two-word swap for IStitchedMediaController holders. Counts are left untouched because
    /// ownership only moves between the two holders.
    /// </summary>
    internal unsafe static void SwapSharedPtr(boost.StitchedMediaControllerSharedPtr* _Left, boost.StitchedMediaControllerSharedPtr* _Right)
    {
        EditorMediaLib.IStitchedMediaController* ptr = *(EditorMediaLib.IStitchedMediaController**)_Left;
        *(int*)_Left = *(int*)_Right;
        *(EditorMediaLib.IStitchedMediaController**)_Right = ptr;
        boost.detail.sp_counted_base* rhs = *(boost.detail.sp_counted_base**)((byte*)_Right + 4);
        *(int*)((byte*)_Right + 4) = *(int*)((byte*)_Left + 4);
        *(boost.detail.sp_counted_base**)((byte*)_Left + 4) = rhs;
    }
    internal unsafe static void DestroyPointerHolder(boost.GroupBehaviorSharedPtr** _Right)
    {
    }
    /// <summary>
    /// Same two-word swap for IGroupBehavior holders.
    /// </summary>
    internal unsafe static void SwapSharedPtr(boost.GroupBehaviorSharedPtr* _Left, boost.GroupBehaviorSharedPtr* _Right)
    {
        EditorMediaLib.IGroupBehavior* ptr = *(EditorMediaLib.IGroupBehavior**)_Left;
        *(int*)_Left = *(int*)_Right;
        *(EditorMediaLib.IGroupBehavior**)_Right = ptr;
        boost.detail.sp_counted_base* rhs = *(boost.detail.sp_counted_base**)((byte*)_Right + 4);
        *(int*)((byte*)_Right + 4) = *(int*)((byte*)_Left + 4);
        *(boost.detail.sp_counted_base**)((byte*)_Left + 4) = rhs;
    }
    internal unsafe static void DestroyPointerHolder(boost.TimelineModelUniquePtr** _Right)
    {
    }
    internal unsafe static void DestroyPointerHolder(boost.ClipSpeedBehaviorUniquePtr** _Right)
    {
    }
    internal unsafe static void DestroyPointerHolder(boost.ZoomPanKeyframeBehaviorSharedPtr** _Right)
    {
    }
    /// <summary>
    /// Same two-word swap for IZoomPanKeyframeBehavior holders.
    /// </summary>
    internal unsafe static void SwapSharedPtr(boost.ZoomPanKeyframeBehaviorSharedPtr* _Left, boost.ZoomPanKeyframeBehaviorSharedPtr* _Right)
    {
        EditorMediaLib.IZoomPanKeyframeBehavior* ptr = *(EditorMediaLib.IZoomPanKeyframeBehavior**)_Left;
        *(int*)_Left = *(int*)_Right;
        *(EditorMediaLib.IZoomPanKeyframeBehavior**)_Right = ptr;
        boost.detail.sp_counted_base* rhs = *(boost.detail.sp_counted_base**)((byte*)_Right + 4);
        *(int*)((byte*)_Right + 4) = *(int*)((byte*)_Left + 4);
        *(boost.detail.sp_counted_base**)((byte*)_Left + 4) = rhs;
    }
    internal unsafe static void DestroyPointerHolder(boost.UnlinkAudioBehaviorSharedPtr** _Right)
    {
    }
    /// <summary>
    /// Same two-word swap for IUnlinkAudioBehavior holders.
    /// </summary>
    internal unsafe static void SwapSharedPtr(boost.UnlinkAudioBehaviorSharedPtr* _Left, boost.UnlinkAudioBehaviorSharedPtr* _Right)
    {
        EditorMediaLib.IUnlinkAudioBehavior* ptr = *(EditorMediaLib.IUnlinkAudioBehavior**)_Left;
        *(int*)_Left = *(int*)_Right;
        *(EditorMediaLib.IUnlinkAudioBehavior**)_Right = ptr;
        boost.detail.sp_counted_base* rhs = *(boost.detail.sp_counted_base**)((byte*)_Right + 4);
        *(int*)((byte*)_Right + 4) = *(int*)((byte*)_Left + 4);
        *(boost.detail.sp_counted_base**)((byte*)_Left + 4) = rhs;
    }
    internal unsafe static void DestroyPointerHolder(boost.SpeechToTextManagerSharedPtr** _Right)
    {
    }
    /// <summary>
    /// Same two-word swap for ISpeechToTextManager holders.
    /// </summary>
    internal unsafe static void SwapSharedPtr(boost.SpeechToTextManagerSharedPtr* _Left, boost.SpeechToTextManagerSharedPtr* _Right)
    {
        EditorMediaLib.ISpeechToTextManager* ptr = *(EditorMediaLib.ISpeechToTextManager**)_Left;
        *(int*)_Left = *(int*)_Right;
        *(EditorMediaLib.ISpeechToTextManager**)_Right = ptr;
        boost.detail.sp_counted_base* rhs = *(boost.detail.sp_counted_base**)((byte*)_Right + 4);
        *(int*)((byte*)_Right + 4) = *(int*)((byte*)_Left + 4);
        *(boost.detail.sp_counted_base**)((byte*)_Left + 4) = rhs;
    }
    internal unsafe static void DestroyPointerHolder(boost.SpaceInsertingPlayheadDragBehaviorSharedPtr** _Right)
    {
    }
    /// <summary>
    /// Same two-word swap for ISpaceInsertingPlayheadDragBehavior holders.
    /// </summary>
    internal unsafe static void SwapSharedPtr(boost.SpaceInsertingPlayheadDragBehaviorSharedPtr* _Left, boost.SpaceInsertingPlayheadDragBehaviorSharedPtr* _Right)
    {
        EditorMediaLib.ISpaceInsertingPlayheadDragBehavior* ptr = *(EditorMediaLib.ISpaceInsertingPlayheadDragBehavior**)_Left;
        *(int*)_Left = *(int*)_Right;
        *(EditorMediaLib.ISpaceInsertingPlayheadDragBehavior**)_Right = ptr;
        boost.detail.sp_counted_base* rhs = *(boost.detail.sp_counted_base**)((byte*)_Right + 4);
        *(int*)((byte*)_Right + 4) = *(int*)((byte*)_Left + 4);
        *(boost.detail.sp_counted_base**)((byte*)_Left + 4) = rhs;
    }
    internal unsafe static void DestroyPointerHolder(boost.VisualEffectsBehaviorSharedPtr** _Right)
    {
    }
    /// <summary>
    /// Same two-word swap for IVisualEffectsBehavior holders.
    /// </summary>
    internal unsafe static void SwapSharedPtr(boost.VisualEffectsBehaviorSharedPtr* _Left, boost.VisualEffectsBehaviorSharedPtr* _Right)
    {
        EditorMediaLib.IVisualEffectsBehavior* ptr = *(EditorMediaLib.IVisualEffectsBehavior**)_Left;
        *(int*)_Left = *(int*)_Right;
        *(EditorMediaLib.IVisualEffectsBehavior**)_Right = ptr;
        boost.detail.sp_counted_base* rhs = *(boost.detail.sp_counted_base**)((byte*)_Right + 4);
        *(int*)((byte*)_Right + 4) = *(int*)((byte*)_Left + 4);
        *(boost.detail.sp_counted_base**)((byte*)_Left + 4) = rhs;
    }
    internal unsafe static uint IntVectorCapacity(std.IntVector* _Vec)
    {
        // Ints are 4 bytes, so shifting the byte distance from begin to capacity-end right by 2
        // gives the slot count. For example, 40 bytes of storage give 10.
        uint result = (uint)(*(int*)((byte*)_Vec + 8) - *(int*)_Vec >> 2);
        return result;
    }
    internal unsafe static uint IntVectorMaxSize(std.IntVector* _Vec)
    {
        // This is a fixed limit that does not depend on _Vec. 1073741823 is 4294967295 / 4 rounded
        // down. IntAllocatorMaxSize returns the same value.
        uint result = 1073741823U;
        return result;
    }
    /// <summary>
    /// Has an empty body, so no iterators are invalidated or tracked for the range.
    /// </summary>
    internal unsafe static void IntVectorOrphanRange(std.IntVector* _Vec, int* _First, int* _Last)
    {
    }
    /// <summary>
    /// Picks a new capacity: the current capacity plus half of it, or the requested _Count if that
    /// is larger. Capacity 10 gives a candidate of 15, so a request for 12 gets 15 and a request
    /// for 20 gets 20. Capacity 0 gives a candidate of 0, so _Count itself is returned.
    /// </summary>
    internal unsafe static uint IntVectorCalculateGrowth(std.IntVector* _Vec, uint _Count)
    {
        uint num = (uint)(*(int*)((byte*)_Vec + 8) - *(int*)_Vec >> 2);
        uint num2 = num >> 1;
        // If adding half would pass the maximum (maximum minus half is less than capacity), the
        // candidate becomes 0 and the next line falls back to _Count. For example, capacity
        // 900,000,000 has half 450,000,000, and 1,073,741,823 - 450,000,000 = 623,741,823, which
        // is less than 900,000,000.
        uint num3 = (1073741823U - num2 < num) ? 0U : (num2 + num);
        uint result = (num3 < _Count) ? _Count : num3;
        return result;
    }
    /// <summary>
    /// Frees the block through delete; neither _Al nor _Count is read.
    /// </summary>
    internal unsafe static void IntAllocatorDeallocate(std.IntAllocator* _Al, int* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }
    internal unsafe static int* IntAllocatorAllocate(std.IntAllocator* _Al, uint _Count)
    {
        return AllocateInts(_Count, 0);
    }
    /// <summary>
    /// As with the SnapContext iterators, only the int pointer is stored and _Pvector is ignored.
    /// </summary>
    internal unsafe static std.IntConstIterator* ConstructIntConstIterator(std.IntConstIterator* _This, int* _Parg, std._Container_base0* _Pvector)
    {
        *(int**)_This = _Parg;
        return _This;
    }
    /// <summary>
    /// The body is empty, so _This keeps whatever word it already held and _Right is not read.
    /// </summary>
    internal unsafe static void CopyIntConstIterator(std.IntConstIterator* _This, std.IntConstIterator* _Right)
    {
    }
    /// <summary>
    /// Destroys the HotkeyInfo elements in [_First, _Last) using the allocator at offset 12 of the
    /// vector. The nonscalar tag selects the overload that releases each element's string.
    /// </summary>
    internal unsafe static void HotkeyInfoVectorDestroyRange(std.HotkeyInfoVector* _Vec, EditorMediaLib.HotkeyInfo* _First, EditorMediaLib.HotkeyInfo* _Last)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        DestroyHotkeyInfoRange(_First, _Last, (std.HotkeyInfoAllocator*)((byte*)_Vec + 12), tag);
    }
    /// <summary>
    /// Frees only the memory block and ignores _Count. Strings inside the elements are released
    /// separately, by DestroyHotkeyInfoRange.
    /// </summary>
    internal unsafe static void HotkeyInfoAllocatorDeallocate(std.HotkeyInfoAllocator* _Al, EditorMediaLib.HotkeyInfo* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }
    internal unsafe static uint SnapContextVectorMaxSize(std.SnapContextVector* _Vec)
    {
        // 178956970 is 4294967295 / 24 rounded down, which matches the 24-byte SnapContext stride
        // used by the size, capacity and increment helpers. SnapContextAllocatorMaxSize returns
        // the same value.
        return 178956970U;
    }
    internal unsafe static std.SnapContextAllocator* SnapContextVectorGetAllocator(std.SnapContextVector* _Vec, std.SnapContextAllocator* _Result)
    {
        // Returns _Result without writing into it, because the allocator has no data to copy.
        return _Result;
    }
    /// <summary>
    /// Has an empty body; no iterator tracking is done for the range.
    /// </summary>
    internal unsafe static void SnapContextVectorOrphanRange(std.SnapContextVector* _Vec, EditorMediaLib.SnapContext* _First, EditorMediaLib.SnapContext* _Last)
    {
    }
    /// <summary>
    /// Frees the block through delete, ignoring _Al and _Count.
    /// </summary>
    internal unsafe static void SnapContextAllocatorDeallocate(std.SnapContextAllocator* _Al, EditorMediaLib.SnapContext* _Ptr, uint _Count)
    {
        delete((void*)_Ptr);
    }
    internal unsafe static EditorMediaLib.SnapContext* SnapContextAllocatorAllocate(std.SnapContextAllocator* _Al, uint _Count)
    {
        return AllocateSnapContexts(_Count, 0);
    }
    /// <summary>
    /// Stores only _Parg as the iterator's single word. _Pvector is not kept.
    /// </summary>
    internal unsafe static std.SnapContextConstIterator* ConstructSnapContextConstIterator(std.SnapContextConstIterator* _This, EditorMediaLib.SnapContext* _Parg, std._Container_base0* _Pvector)
    {
        *(EditorMediaLib.SnapContext**)_This = _Parg;
        return _This;
    }
    /// <summary>
    /// The body is empty, so nothing is copied from _Right into _This.
    /// </summary>
    internal unsafe static void CopySnapContextConstIterator(std.SnapContextConstIterator* _This, std.SnapContextConstIterator* _Right)
    {
    }
    /// <summary>
    /// Returns the stored element pointer itself. No check is made against the vector's begin or
    /// end.
    /// </summary>
    internal unsafe static EditorMediaLib.SnapContext* DereferenceSnapContextIterator(std.SnapContextIterator* _This)
    {
        return *(EditorMediaLib.SnapContext**)_This;
    }
    /// <summary>
    /// Moves the iterator forward one SnapContext by adding 24 bytes to its pointer word. The same
    /// iterator is returned so calls can be chained.
    /// </summary>
    internal unsafe static std.SnapContextIterator* IncrementSnapContextIterator(std.SnapContextIterator* _This)
    {
        *(int*)_This = *(int*)_This + 24;
        return _This;
    }
    internal unsafe static uint IntAllocatorMaxSize(std.IntAllocator* _Al)
    {
        return 1073741823U;
    }
    /// <summary>
    /// Returns true when _Ptr lies in [begin, end): not below begin and below end, with both
    /// compared as unsigned 32-bit values. With begin 0x1000 and end 0x1048, 0x1030 is inside while
    /// 0x1048 itself is not. Spare capacity past end counts as outside, and an empty vector
    /// contains nothing.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool SnapContextVectorContains(std.SnapContextVector* _Vec, EditorMediaLib.SnapContext* _Ptr)
    {
        int inside;
        if (!((uint)_Ptr >= (uint)(*(int*)((byte*)_Vec + 4))) && !((uint)(*(int*)_Vec) > (uint)_Ptr))
        {
            inside = 1;
        }
        else
        {
            inside = 0;
        }
        return inside != 0;
    }
    /// <summary>
    /// Has an empty body; SnapContext elements get no per-element cleanup before their buffer is
    /// freed.
    /// </summary>
    internal unsafe static void SnapContextVectorDestroyRange(std.SnapContextVector* _Vec, EditorMediaLib.SnapContext* _First, EditorMediaLib.SnapContext* _Last)
    {
    }
    internal unsafe static uint SnapContextAllocatorMaxSize(std.SnapContextAllocator* _Al)
    {
        return 178956970U;
    }
    /// <summary>
    /// Uses the same formula as SnapContextVectorSize but measures to capacity-end at offset 8. For
    /// example, 96 bytes of storage give 4 slots.
    /// </summary>
    internal unsafe static uint SnapContextVectorCapacity(std.SnapContextVector* _Vec)
    {
        return (uint)((*(int*)((byte*)_Vec + 8) - *(int*)_Vec) / 24);
    }
    /// <summary>
    /// Same growth rule as the int version, capped by the SnapContext maximum. Capacity 4 gives a
    /// candidate of 6, so a request for 5 gets 6 and a request for 9 gets 9.
    /// </summary>
    internal unsafe static uint SnapContextVectorCalculateGrowth(std.SnapContextVector* _Vec, uint _Count)
    {
        uint num = (uint)((*(int*)((byte*)_Vec + 8) - *(int*)_Vec) / 24);
        uint num2 = num >> 1;
        // Overflow guard: when maximum minus half is less than capacity, the candidate is 0 and
        // _Count wins on the next line.
        uint num3 = (178956970U - num2 < num) ? 0U : (num2 + num);
        uint result = (num3 < _Count) ? _Count : num3;
        return result;
    }
    /// <summary>
    /// Copies a const-iterator range into uninitialized int storage starting at _Ptr, passing the
    /// allocator at offset 12 of the vector. The returned pointer comes from the tagged
    /// UninitializedCopyIntRange overload.
    /// </summary>
    internal unsafe static int* IntVectorUninitializedCopy(std.IntVector* _Vec, std.IntConstIterator _First, std.IntConstIterator _Last, int* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UninitializedCopyIntRange(_First, _Last, _Ptr, (std.IntAllocator*)((byte*)_Vec + 12), tag);
    }
    internal unsafe static int* UnfancyInt(int* _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Writes *_Src into *_Pdest when _Pdest is non-null; with a null destination nothing is
    /// written. The flag is set after the store on both branches, so the delete in the finally
    /// block runs only if the body exits before that point.
    /// </summary>
    internal unsafe static void ConstructInt(std.IntAllocator* _Alval, int* _Pdest, int* _Src)
    {
        int* ptr = _Pdest;
        bool flag = false;
        try
        {
            if (_Pdest == null)
            {
                flag = true;
            }
            else
            {
                *_Pdest = *_Src;
                flag = true;
            }
        } finally
        {
            if (!flag)
            {
                delete((void*)ptr, (void*)_Pdest);
            }
        }
    }
    /// <summary>
    /// Same guarded single-int store as ConstructInt. Here the destination address is also kept in
    /// place, so the delete in the finally block receives both the pointer and that placement
    /// address.
    /// </summary>
    internal unsafe static void ConstructIntCopy(std.IntAllocator* _Alval, int* _Pdest, int* _Src)
    {
        void* place = (void*)_Pdest;
        int* ptr = _Pdest;
        bool flag = false;
        try
        {
            if (_Pdest == null)
            {
                flag = true;
            }
            else
            {
                *_Pdest = *_Src;
                flag = true;
            }
        } finally
        {
            if (!flag)
            {
                delete((void*)ptr, place);
            }
        }
    }
    /// <summary>
    /// SnapContext counterpart of IntVectorUninitializedCopy. It copies [_First, _Last) into raw
    /// storage at _Ptr using the allocator at offset 12 and returns what the tagged overload
    /// returns.
    /// </summary>
    internal unsafe static EditorMediaLib.SnapContext* SnapContextVectorUninitializedCopy(std.SnapContextVector* _Vec, std.SnapContextConstIterator _First, std.SnapContextConstIterator _Last, EditorMediaLib.SnapContext* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UninitializedCopySnapContextRange(_First, _Last, _Ptr, (std.SnapContextAllocator*)((byte*)_Vec + 12), tag);
    }
    /// <summary>
    /// Returns the vector pointer unchanged.
    /// </summary>
    internal unsafe static std.SnapContextVector* ForwardSnapContextVector(std.SnapContextVector* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// This SwapPointers overload and the others below exchange two raw pointers through a
    /// temporary. The objects pointed to are not touched, and nothing is freed or counted.
    /// </summary>
    internal unsafe static void SwapPointers(EditorMediaLib.MarkerReporter** _Left, EditorMediaLib.MarkerReporter** _Right)
    {
        EditorMediaLib.MarkerReporter* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.QuizReporter** _Left, EditorMediaLib.QuizReporter** _Right)
    {
        EditorMediaLib.QuizReporter* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.TimelineReporter** _Left, EditorMediaLib.TimelineReporter** _Right)
    {
        EditorMediaLib.TimelineReporter* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.ITimelineZoomBehavior** _Left, EditorMediaLib.ITimelineZoomBehavior** _Right)
    {
        EditorMediaLib.ITimelineZoomBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IClipSpeedBehavior** _Left, EditorMediaLib.IClipSpeedBehavior** _Right)
    {
        EditorMediaLib.IClipSpeedBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IExtendFrameBehavior** _Left, EditorMediaLib.IExtendFrameBehavior** _Right)
    {
        EditorMediaLib.IExtendFrameBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IClipboardBehavior** _Left, EditorMediaLib.IClipboardBehavior** _Right)
    {
        EditorMediaLib.IClipboardBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IConfigBehavior** _Left, EditorMediaLib.IConfigBehavior** _Right)
    {
        EditorMediaLib.IConfigBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.ITabSwitchAndFocusBehavior** _Left, EditorMediaLib.ITabSwitchAndFocusBehavior** _Right)
    {
        EditorMediaLib.ITabSwitchAndFocusBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.ISpeechToTextBehavior** _Left, EditorMediaLib.ISpeechToTextBehavior** _Right)
    {
        EditorMediaLib.ISpeechToTextBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.ISmartFocusBehavior** _Left, EditorMediaLib.ISmartFocusBehavior** _Right)
    {
        EditorMediaLib.ISmartFocusBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.WaveformLoaderCache** _Left, EditorMediaLib.WaveformLoaderCache** _Right)
    {
        EditorMediaLib.WaveformLoaderCache* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IThumbnailLoader** _Left, EditorMediaLib.IThumbnailLoader** _Right)
    {
        EditorMediaLib.IThumbnailLoader* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.PlayHeadReporter** _Left, EditorMediaLib.PlayHeadReporter** _Right)
    {
        EditorMediaLib.PlayHeadReporter* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.PlayStateReporter** _Left, EditorMediaLib.PlayStateReporter** _Right)
    {
        EditorMediaLib.PlayStateReporter* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.CommandHistoryReporter** _Left, EditorMediaLib.CommandHistoryReporter** _Right)
    {
        EditorMediaLib.CommandHistoryReporter* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.ISplitBehavior** _Left, EditorMediaLib.ISplitBehavior** _Right)
    {
        EditorMediaLib.ISplitBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.ITransitionBehavior** _Left, EditorMediaLib.ITransitionBehavior** _Right)
    {
        EditorMediaLib.ITransitionBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IMarkerBehavior** _Left, EditorMediaLib.IMarkerBehavior** _Right)
    {
        EditorMediaLib.IMarkerBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    /// <summary>
    /// Always returns false, so any two of these allocators count as interchangeable.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool SnapContextAllocatorNotEqual(std.SnapContextAllocator* _Left, std.SnapContextAllocator* _Right)
    {
        return false;
    }
    /// <summary>
    /// Returns the element pointer unchanged.
    /// </summary>
    internal unsafe static EditorMediaLib.SnapContext* ForwardSnapContext(EditorMediaLib.SnapContext* _Arg)
    {
        return _Arg;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IQuizBehavior** _Left, EditorMediaLib.IQuizBehavior** _Right)
    {
        EditorMediaLib.IQuizBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IRemoveBehavior** _Left, EditorMediaLib.IRemoveBehavior** _Right)
    {
        EditorMediaLib.IRemoveBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IStitchedMediaController** _Left, EditorMediaLib.IStitchedMediaController** _Right)
    {
        EditorMediaLib.IStitchedMediaController* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IGroupBehavior** _Left, EditorMediaLib.IGroupBehavior** _Right)
    {
        EditorMediaLib.IGroupBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IZoomPanKeyframeBehavior** _Left, EditorMediaLib.IZoomPanKeyframeBehavior** _Right)
    {
        EditorMediaLib.IZoomPanKeyframeBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IUnlinkAudioBehavior** _Left, EditorMediaLib.IUnlinkAudioBehavior** _Right)
    {
        EditorMediaLib.IUnlinkAudioBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.ISpeechToTextManager** _Left, EditorMediaLib.ISpeechToTextManager** _Right)
    {
        EditorMediaLib.ISpeechToTextManager* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.ISpaceInsertingPlayheadDragBehavior** _Left, EditorMediaLib.ISpaceInsertingPlayheadDragBehavior** _Right)
    {
        EditorMediaLib.ISpaceInsertingPlayheadDragBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    internal unsafe static void SwapPointers(EditorMediaLib.IVisualEffectsBehavior** _Left, EditorMediaLib.IVisualEffectsBehavior** _Right)
    {
        EditorMediaLib.IVisualEffectsBehavior* ptr = *_Left;
        *_Left = *_Right;
        *_Right = ptr;
    }
    /// <summary>
    /// Moves ints with memmove, so overlapping source and destination ranges are handled. The byte
    /// count is the element count times 4, and the result points one past the last written int.
    /// Moving three ints copies 12 bytes and returns _Ptr + 3; an empty range copies 0 bytes and
    /// returns _Ptr.
    /// </summary>
    internal unsafe static int* IntVectorMoveRange(std.IntVector* _Vec, int* _First, int* _Last, int* _Ptr)
    {
        uint num = (uint)((_Last - _First) * sizeof(int));
        return (int*)((byte*)memmove((void*)_Ptr, (void*)_First, num) + num);
    }
    /// <summary>
    /// Has an empty body; ints need no cleanup.
    /// </summary>
    internal unsafe static void DestroyIntRange(int* _First, int* _Last, std.IntAllocator* _Al)
    {
    }
    /// <summary>
    /// Untagged form that builds a nonscalar tag and hands off to the tagged overload, which frees
    /// each element's string.
    /// </summary>
    internal unsafe static void DestroyHotkeyInfoRange(EditorMediaLib.HotkeyInfo* _First, EditorMediaLib.HotkeyInfo* _Last, std.HotkeyInfoAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        DestroyHotkeyInfoRange(_First, _Last, _Al, tag);
    }
    internal unsafe static EditorMediaLib.SnapContext* UnfancySnapContext(EditorMediaLib.SnapContext* _Val)
    {
        return _Val;
    }
    /// <summary>
    /// Has an empty body, so no SnapContext element is cleaned up here.
    /// </summary>
    internal unsafe static void DestroySnapContextRange(EditorMediaLib.SnapContext* _First, EditorMediaLib.SnapContext* _Last, std.SnapContextAllocator* _Al)
    {
    }
    /// <summary>
    /// Moves SnapContext records into raw storage at _Ptr through
    /// UninitializedMoveSnapContextRange, passing the vector's allocator at offset 12. Unlike the
    /// int move, the copying is left to that helper instead of a single memmove.
    /// </summary>
    internal unsafe static EditorMediaLib.SnapContext* SnapContextVectorMoveRange(std.SnapContextVector* _Vec, EditorMediaLib.SnapContext* _First, EditorMediaLib.SnapContext* _Last, EditorMediaLib.SnapContext* _Ptr)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UninitializedMoveSnapContextRange(_First, _Last, _Ptr, (std.SnapContextAllocator*)((byte*)_Vec + 12), 0, tag);
    }
    /// <summary>
    /// Same guarded single-int store as ConstructIntCopy: nothing is written for a null _Ptr, and
    /// the delete in the finally block runs only on an exit before the flag is set.
    /// </summary>
    internal unsafe static void ConstructIntFromReference(std.IntAllocator* _Al, int* _Ptr, int* _Val)
    {
        void* place = (void*)_Ptr;
        int* ptr = _Ptr;
        bool flag = false;
        try
        {
            if (_Ptr == null)
            {
                flag = true;
            }
            else
            {
                *_Ptr = *_Val;
                flag = true;
            }
        } finally
        {
            if (!flag)
            {
                delete((void*)ptr, place);
            }
        }
    }
    /// <summary>
    /// Untagged form that builds a nonscalar tag and calls the tagged UninitializedCopyIntRange
    /// overload with the same arguments.
    /// </summary>
    internal unsafe static int* UninitializedCopyIntRange(std.IntConstIterator _First, std.IntConstIterator _Last, int* _Dest, std.IntAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UninitializedCopyIntRange(_First, _Last, _Dest, _Al, tag);
    }
    /// <summary>
    /// Returns the int pointer unchanged.
    /// </summary>
    internal unsafe static int* ForwardInt(int* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Same guarded single-int store as ConstructInt, here taking the value through _Val.
    /// </summary>
    internal unsafe static void ConstructIntFromValue(std.IntAllocator* _Al, int* _Ptr, int* _Val)
    {
        int* ptr = _Ptr;
        bool flag = false;
        try
        {
            if (_Ptr == null)
            {
                flag = true;
            }
            else
            {
                *_Ptr = *_Val;
                flag = true;
            }
        } finally
        {
            if (!flag)
            {
                delete((void*)ptr, (void*)_Ptr);
            }
        }
    }
    /// <summary>
    /// Returns the address it was given, unchanged.
    /// </summary>
    internal unsafe static int* AddressOfInt(int* _Arg)
    {
        return _Arg;
    }
    /// <summary>
    /// Untagged SnapContext copy that builds a nonscalar tag and calls the tagged overload.
    /// </summary>
    internal unsafe static EditorMediaLib.SnapContext* UninitializedCopySnapContextRange(std.SnapContextConstIterator _First, std.SnapContextConstIterator _Last, EditorMediaLib.SnapContext* _Dest, std.SnapContextAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UninitializedCopySnapContextRange(_First, _Last, _Dest, _Al, tag);
    }
    /// <summary>
    /// This Unfancy overload and the others below return the pointer-to-pointer unchanged.
    /// </summary>
    internal unsafe static EditorMediaLib.MarkerReporter** Unfancy(EditorMediaLib.MarkerReporter** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.QuizReporter** Unfancy(EditorMediaLib.QuizReporter** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.TimelineReporter** Unfancy(EditorMediaLib.TimelineReporter** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.ITimelineZoomBehavior** Unfancy(EditorMediaLib.ITimelineZoomBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IClipSpeedBehavior** Unfancy(EditorMediaLib.IClipSpeedBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IExtendFrameBehavior** Unfancy(EditorMediaLib.IExtendFrameBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IClipboardBehavior** Unfancy(EditorMediaLib.IClipboardBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IConfigBehavior** Unfancy(EditorMediaLib.IConfigBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.ITabSwitchAndFocusBehavior** Unfancy(EditorMediaLib.ITabSwitchAndFocusBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.ISpeechToTextBehavior** Unfancy(EditorMediaLib.ISpeechToTextBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.ISmartFocusBehavior** Unfancy(EditorMediaLib.ISmartFocusBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.WaveformLoaderCache** Unfancy(EditorMediaLib.WaveformLoaderCache** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IThumbnailLoader** Unfancy(EditorMediaLib.IThumbnailLoader** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.PlayHeadReporter** Unfancy(EditorMediaLib.PlayHeadReporter** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.PlayStateReporter** Unfancy(EditorMediaLib.PlayStateReporter** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.CommandHistoryReporter** Unfancy(EditorMediaLib.CommandHistoryReporter** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.ISplitBehavior** Unfancy(EditorMediaLib.ISplitBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.ITransitionBehavior** Unfancy(EditorMediaLib.ITransitionBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IMarkerBehavior** Unfancy(EditorMediaLib.IMarkerBehavior** _Right)
    {
        return _Right;
    }
    [return: MarshalAs(UnmanagedType.U1)]
    internal unsafe static bool SnapContextAllocatorEquals(std.SnapContextAllocator* _Left, std.SnapContextAllocator* _Right)
    {
        // Always returns true, the counterpart of SnapContextAllocatorNotEqual.
        return true;
    }
    internal unsafe static EditorMediaLib.IQuizBehavior** Unfancy(EditorMediaLib.IQuizBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IRemoveBehavior** Unfancy(EditorMediaLib.IRemoveBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IStitchedMediaController** Unfancy(EditorMediaLib.IStitchedMediaController** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IGroupBehavior** Unfancy(EditorMediaLib.IGroupBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IZoomPanKeyframeBehavior** Unfancy(EditorMediaLib.IZoomPanKeyframeBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IUnlinkAudioBehavior** Unfancy(EditorMediaLib.IUnlinkAudioBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.ISpeechToTextManager** Unfancy(EditorMediaLib.ISpeechToTextManager** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.ISpaceInsertingPlayheadDragBehavior** Unfancy(EditorMediaLib.ISpaceInsertingPlayheadDragBehavior** _Right)
    {
        return _Right;
    }
    internal unsafe static EditorMediaLib.IVisualEffectsBehavior** Unfancy(EditorMediaLib.IVisualEffectsBehavior** _Right)
    {
        return _Right;
    }
    /// <summary>
    /// Same memmove copy as IntVectorMoveRange, with _Al not read. A range of five ints copies 20
    /// bytes and returns _Dest + 5.
    /// </summary>
    internal unsafe static int* CopyIntRange(int* _First, int* _Last, int* _Dest, std.IntAllocator* _Al)
    {
        uint num = (uint)((_Last - _First) * sizeof(int));
        return (int*)((byte*)memmove((void*)_Dest, (void*)_First, num) + num);
    }
    /// <summary>
    /// Int pointers map to the scalar tag, which selects the empty DestroyIntRange overload below.
    /// </summary>
    internal unsafe static std._Scalar_ptr_iterator_tag GetIteratorCategory(int* param_0, int* param_1)
    {
        return default(std._Scalar_ptr_iterator_tag);
    }
    internal unsafe static void DestroyIntRange(int* _First, int* _Last, std.IntAllocator* _Al, std._Scalar_ptr_iterator_tag param_0)
    {
    }
    /// <summary>
    /// HotkeyInfo pointers map to the nonscalar tag, because each element holds a string that needs
    /// releasing.
    /// </summary>
    internal unsafe static std._Nonscalar_ptr_iterator_tag GetIteratorCategory(EditorMediaLib.HotkeyInfo* param_0, EditorMediaLib.HotkeyInfo* param_1)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Walks the HotkeyInfo records in [_First, _Last) in 32-byte steps and resets the string at
    /// offset 4 of each record to empty. _Al and the tag are not read.
    /// </summary>
    internal unsafe static void DestroyHotkeyInfoRange(EditorMediaLib.HotkeyInfo* _First, EditorMediaLib.HotkeyInfo* _Last, std.HotkeyInfoAllocator* _Al, std._Nonscalar_ptr_iterator_tag param_0)
    {
        // An empty range skips the loop entirely. The do-while also requires _Last to be reached
        // by whole 32-byte steps from _First.
        if (_First != _Last)
        {
            do
            {
                std.StdString* text = (std.StdString*)((byte*)_First + 4);
                // The first word of the string is treated as a heap pointer and deleted only when
                // the capacity word at offset 20 is 16 or more. Below that, nothing is freed.
                if (16U <= (uint)(*(int*)((byte*)text + 20)))
                {
                    delete((void*)*(int*)text);
                }
                *(int*)((byte*)text + 20) = 15;
                *(int*)((byte*)text + 16) = 0;
                *(sbyte*)text = 0;
                // Advances to the next record, which is 32 bytes further on.
                _First = (EditorMediaLib.HotkeyInfo*)((byte*)_First + 32);
            }
            while (_First != _Last);
        }
    }
    /// <summary>
    /// SnapContext pointers map to the nonscalar tag, which selects the tagged copy, move and
    /// destroy overloads.
    /// </summary>
    internal unsafe static std._Nonscalar_ptr_iterator_tag GetIteratorCategory(EditorMediaLib.SnapContext* param_0, EditorMediaLib.SnapContext* param_1)
    {
        return default(std._Nonscalar_ptr_iterator_tag);
    }
    /// <summary>
    /// Has an empty body, so SnapContext records need no per-element cleanup before their buffer is
    /// freed.
    /// </summary>
    internal unsafe static void DestroySnapContextRange(EditorMediaLib.SnapContext* _First, EditorMediaLib.SnapContext* _Last, std.SnapContextAllocator* _Al, std._Nonscalar_ptr_iterator_tag param_0)
    {
    }
    /// <summary>
    /// Untagged form that builds a nonscalar tag and forwards to the tagged move overload, along
    /// with the same 0 argument that SnapContextVectorMoveRange passes.
    /// </summary>
    internal unsafe static EditorMediaLib.SnapContext* UninitializedMoveSnapContextRange(EditorMediaLib.SnapContext* _First, EditorMediaLib.SnapContext* _Last, EditorMediaLib.SnapContext* _Dest, std.SnapContextAllocator* _Al)
    {
        std._Nonscalar_ptr_iterator_tag tag = default(std._Nonscalar_ptr_iterator_tag);
        return UninitializedMoveSnapContextRange(_First, _Last, _Dest, _Al, 0, tag);
    }
}
