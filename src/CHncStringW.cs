/*
 * Gives the four-byte native string type static copy and destroy helpers, each forwarding its
 * pointers straight to a native Module1 routine.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

[NativeCppClass]
[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct CHncStringW
{
    
    [SpecialName]
    unsafe public static void CopyStringValue(CHncStringW* destination, CHncStringW* source)
    {
        Module1.CopyHncString(destination, source);
    }
    
    [SpecialName]
    unsafe public static void DestroyStringValue(CHncStringW* value)
    {
        Module1.DestroyString(value);
    }
}
