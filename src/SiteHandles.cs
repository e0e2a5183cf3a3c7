/*
 * Declares two four-byte native handle types, each with a static copy helper and a destroy helper
 * that forward straight to Module1 routines.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct SiteHandle
{
    
    [SpecialName]
    unsafe public static void CopyValue(SiteHandle* destination, SiteHandle* source)
    {
        // The first pointer receives the copy and the second is only read, so swapping them
        // overwrites the source.
        Module1.CopySiteHandle(destination, source);
    }
    
    [SpecialName]
    unsafe public static void DestroyValue(SiteHandle* value)
    {
        Module1.FreeSiteHandle(value);
    }
}

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct SmartTagHandle
{
    
    [SpecialName]
    unsafe public static void CopyValue(SmartTagHandle* destination, SmartTagHandle* source)
    {
        Module1.CopySmartTagHandle(destination, source);
    }
    
    [SpecialName]
    unsafe public static void DestroyValue(SmartTagHandle* value)
    {
        // Each destroy helper takes only the value to release.
        Module1.FreeSmartTagHandle(value);
    }
}
