/*
 * Declares the managed entry points into the native library named by LibraryName. Each method is
 * an extern P/Invoke stub with no body, so a call goes straight to native code and its 16-bit
 * status comes back unchanged, with no checking or exceptions added here. Registration methods
 * write a module handle to an out parameter, and most later calls take that Int32 handle first.
 * Query methods pair Count calls with index-based calls over nested levels, filling byte arrays or
 * StringBuilders that the caller allocates. Callback setters hand managed delegates to native
 * code, each with a matching Clear method.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using Dorvodor.Xvds;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>
    /// Static and, with no access modifier, internal to this assembly; it holds no state. Every
    /// extern is bound against LibraryName on its first call, which is when a missing library or
    /// symbol shows up as DllNotFoundException or EntryPointNotFoundException rather than at
    /// startup.
    /// </summary>
    static class XvdsApiMono
    {
        /// <summary>
        /// Mono on Android probes this bare name with the platform's lib prefix and .so suffix, so
        /// the shared object packaged with the app must carry the matching name; every declaration
        /// below reads this one constant.
        /// </summary>
        private const string LibraryName = "guiapi";

        /// <summary>
        /// An enum crosses the boundary as its underlying integer type, so the width of
        /// AutoIdScanMode must match the native parameter. The same holds for every enum parameter
        /// below.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_RefreshAutoIDList",
            CharSet = CharSet.Unicode)]
        public static extern short WI_RefreshAutoIDList(AutoIdScanMode scanMode);

        /// <summary>
        /// Both strings go through the custom marshaler named by a full type-name string instead of
        /// the default CharSet.Unicode conversion. The runtime resolves that name only when the
        /// call is first made, so renaming or moving the marshaler type breaks this call at run
        /// time, not at compile time.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_Initialize", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_Initialize([MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Torlalor.Mobile.Droid.Utf32StringMarshaler")] String Transport,
                                                 [Out, In, MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Torlalor.Mobile.Droid.Utf32StringMarshaler")] String Language);

        /// <summary>
        /// Nothing on the managed side is reset here, so module handles, cookies and delegates the
        /// caller still holds stay as they were.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_Destroy", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_Destroy();

        /// <summary>
        /// The handle is the Int32 that one of the Register methods below wrote to its out
        /// parameter.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_UnregisterModule", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_UnregisterModule(Int32 ModHandle);

        [DllImport(LibraryName, EntryPoint = "WI_UnregisterModules", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_UnregisterModules();

        /// <summary>
        /// With out, the native side writes the handle through a pointer, and the managed variable
        /// need not be set first. Language and FileName use the custom marshaler, while plain
        /// string parameters later, as in WI_GetProfileString, get the default CharSet.Unicode
        /// marshaling.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_RegisterModule", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_RegisterModule(out Int32 ModHandle, Int32 Index,
                                                     [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Torlalor.Mobile.Droid.Utf32StringMarshaler")] String Language,
                                                     [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Torlalor.Mobile.Droid.Utf32StringMarshaler")] String FileName);

        /// <summary>
        /// Same shape as WI_RegisterModule, but it takes a ModuleID instead of an Index and adds a
        /// third custom-marshaled string.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_RegisterModuleEx", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_RegisterModuleEx(out Int32 ModHandle, Int32 ModuleID,
                                                       [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Torlalor.Mobile.Droid.Utf32StringMarshaler")] String Language,
                                                       [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Torlalor.Mobile.Droid.Utf32StringMarshaler")] String BinFileName,
                                                       [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Torlalor.Mobile.Droid.Utf32StringMarshaler")] String RP1210Name);

        /// <summary>
        /// pModuleInfo goes to native code as a bare pointer with no length argument, so this
        /// declaration gives the native side no bound on it.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_RegisterWithModuleInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_RegisterWithModuleInfo(out Int32 ModHandle, Int32 Index,
                                                             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Torlalor.Mobile.Droid.Utf32StringMarshaler")] String Language,
                                                             [MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "Torlalor.Mobile.Droid.Utf32StringMarshaler")] String RP1210Name,
                                                             Byte[] pModuleInfo);

        /// <summary>
        /// The count comes back through out, which leaves the return value free for the status
        /// code, as in every Get call here.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetNumModules", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetNumModules(out Int32 NumModules);

        /// <summary>
        /// A StringBuilder is marshaled in and out as a Unicode buffer sized from its Capacity. The
        /// native side receives only that pointer and ModNameBufferSize, so the capacity should be
        /// no smaller than the size passed.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetModuleName", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetModuleName(Int32 Index, StringBuilder ModName, Int32 ModNameBufferSize, out Int32 ModuleID);

        [DllImport(LibraryName, EntryPoint = "WI_ShutdownServer", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ShutdownServer(Int32 Code);

        /// <summary>
        /// The three input strings use the default Unicode marshaling. ReturnValue must be
        /// allocated no smaller than Size, the only bound the native side is told.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetProfileString", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetProfileString(Int32 ModHandle, String SectionName, String KeyName, String DefaultValue, StringBuilder ReturnValue, UInt32 Size);

        /// <summary>
        /// KeySet is out, so the managed side does not assign it before the call.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetProfileString", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetProfileString(Int32 ModHandle, String SectionName, String KeyName, String Value, out Int32 KeySet);

        [DllImport(LibraryName, EntryPoint = "WI_SetEnumType", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetEnumType(Int32 ModHandle, Int16 EnumType);

        [DllImport(LibraryName, EntryPoint = "WI_ChangeUnit", CharSet = CharSet.Unicode)]
        public static extern short WI_ChangeUnit(Int32 ModHandle, UnitType Unit);

        /// <summary>
        /// Data carries no length argument, so the declaration itself gives the native side no
        /// bound on the array.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SendUIMsgResp", CharSet = CharSet.Unicode)]
        public static extern short WI_SendUIMsgResp(Int32 ModHandle, Int16 Selection, Byte[] Data);

        /// <summary>
        /// Length is by ref: the caller's value goes in and the native side can write a new one
        /// back. A reused variable should therefore be set again before each call.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetRP1210Implementations", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetRP1210Implementations(StringBuilder RP1210Implementations, ref Int16 Length);

        /// <summary>
        /// No size argument goes with RP1210ImplName, so the StringBuilder needs enough capacity
        /// before the call; the native side is not told its size.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetModuleRP1210Implementation", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetModuleRP1210Implementation(Int32 ModHandle, StringBuilder RP1210ImplName);

        [DllImport(LibraryName, EntryPoint = "WI_GetModuleNameFromHandle", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetModuleNameFromHandle(Int32 ModHandle, StringBuilder ModName, Int32 ModNameSize);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultNotifySupport", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultNotifySupport(Int32 ModHandle, out FaultNotifySupport SupportStatus);

        [DllImport(LibraryName, EntryPoint = "WI_CategorySelectionNotify", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_CategorySelectionNotify(Int32 ModHandle, String CategoryName);

        /// <summary>
        /// Both byte buffers travel with a by-ref Int16 size, so the native side can read each
        /// capacity and write a value back. Result is a separate by-ref Int32, distinct from the
        /// short status that is returned.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_RunVehicleAppCommand", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_RunVehicleAppCommand(Int32 ModHandle, VehicleAppCommand Command, Byte[] IOParam, ref Int16 IOParamBufSize, Byte[] IOParamRaw, ref Int16 IOParamRawBufSize, ref Int32 Result);

        /// <summary>
        /// MaxLen is an Int16, so the largest size that can be stated is 32767.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetLanguage", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetLanguage(Int32 ModHandle, StringBuilder Language, Int16 MaxLen);

        /// <summary>
        /// The input array and its count go in by value. The output array is pinned and filled
        /// through a pointer, and dwVdsIdsOutCount is by ref, carrying a value in and bringing one
        /// back.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetVdsIdsFromUdiList", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetVdsIdsFromUdiList(Int32 lModHandle, Int32[] adwUdisIn, UInt32 dwUdisInCount, UInt32[] adwVdsIdsOut, ref UInt32 dwVdsIdsOutCount);

        /// <summary>
        /// The description comes back as raw bytes rather than through a StringBuilder, so decoding
        /// is left to the caller. DescrLen is the only bound the native side receives for the
        /// array.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetApplicationDesc", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetApplicationDesc(Int32 ModHandle, Byte[] ApplicationDesc, Int16 DescrLen, DescriptionType TextType);

        /// <summary>
        /// [MarshalAs(UnmanagedType.Bool)] makes each flag a four-byte integer. A Boolean without
        /// the attribute, as in WI_GetDatapointVisibility, marshals the same way by default.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDPStatus", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDPStatus(Int32 ModHandle, UInt32 VdsId, [MarshalAs(UnmanagedType.Bool)] out Boolean Visible, [MarshalAs(UnmanagedType.Bool)] out Boolean Enabled);

        [DllImport(LibraryName, EntryPoint = "WI_GetDeviceInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDeviceInfo(StringBuilder UserInfo, Int16 UserInfoBufferSize);

        [DllImport(LibraryName, EntryPoint = "WI_SetDeviceInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetDeviceInfo(String UserInfo);

        /// <summary>
        /// Every version field is by ref, so each must be initialised before the call. GenericPtr
        /// is a raw IntPtr that the marshaler passes through untouched, so the caller allocates and
        /// frees whatever it points to.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetSystemBundleInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetSystemBundleInfo(ref Int16 SystemBundle, ref Byte Major, ref Byte Minor, ref Byte Revision, ref Byte GenericParam, IntPtr GenericPtr);

        /// <summary>
        /// Mirrors WI_GetSystemBundleInfo, but every field is passed by value and there is no
        /// pointer argument.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetSystemBundleInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetSystemBundleInfo(Int16 SystemBundle, Byte Major, Byte Minor, Byte Revision, Byte GenericParam);

        /// <summary>
        /// nBuffSize is out, not ref, so the managed side never assigns it before the call. The
        /// capacity of Value has to be large enough on its own.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDictionaryValue", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDictionaryValue(String Key, StringBuilder Value, out Int16 nBuffSize);

        [DllImport(LibraryName, EntryPoint = "WI_SetDictionaryValue", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetDictionaryValue(String Key, String Value);

        /// <summary>
        /// Shared shape of the BinInfo calls: a DescriptionType argument, then Description and
        /// ASCIIName byte arrays, each followed by its length. The arrays go as bare pointers, so
        /// these lengths are the only bounds the native side receives.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetVehicleBinInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetVehicleBinInfo(Int32 ModHandle, Int16 VehicleIndex, DescriptionType DescriptionType, Byte[] Description, Int16 DescriptionLength, Byte[] ASCIIName, Int16 MaxASCIINameLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetComponentBinInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetComponentBinInfo(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, DescriptionType DescriptionType, Byte[] Description, Int16 DescriptionLength, Byte[] ASCIIName, Int16 MaxASCIINameLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryBinInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetCategoryBinInfo(Int32 ModHandle, Int16 VehicleIndex, Int16 CategoryIndex, DescriptionType DescriptionType, Byte[] Description, Int16 DescriptionLength, Byte[] ASCIIName, Int16 MaxASCIINameLength);

        /// <summary>
        /// CatType is by ref here, unlike the out CategoryType of WI_GetCategoryType, so it must be
        /// assigned before the call.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryBinInfoByID", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetCategoryBinInfoByID(Int32 ModHandle, Int16 VehicleIndex, Int16 CategoryID, ref XvdsCategoryType CatType, DescriptionType DescriptionType, Byte[] Description, Int16 DescriptionLength, Byte[] ASCIIName, Int16 MaxASCIINameLength);

        /// <summary>
        /// Alongside the texts, it returns the group's Vdsid through out.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetFaultGroupBinInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultGroupBinInfo(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 GroupIndex, DescriptionType DescriptionType, out UInt32 Vdsid, Byte[] Description, Int16 DescriptionLength, Byte[] ASCIIName, Int16 MaxASCIINameLength);

        /// <summary>
        /// BinNumber comes back as a 64-bit value of the kind taken as input by
        /// WI_GetFaultCodeTips, WI_GetFaultRelatedVDSIDs and WI_GetFaultCodeIndexByBinaryNumber.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeBinInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultCodeBinInfo(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 GroupIndex, Int16 FaultIndex, DescriptionType DescriptionType, Byte[] Description, Int16 DescriptionLength, Byte[] ASCIIName, Int16 MaxASCIINameLength, out Int64 BinNumber);

        /// <summary>
        /// MaxASCIINameLength is an Int32 here, while the sibling BinInfo calls use Int16, so code
        /// copied from them must not assume the same width. ReferenceUrl is a third byte buffer
        /// with its own Int16 length.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeBinExtendedInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultCodeBinExtendedInfo(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 GroupIndex, Int16 FaultIndex, DescriptionType DescriptionType, Byte[] Description, Int16 DescriptionLength, Byte[] ASCIIName, Int32 MaxASCIINameLength, out Int64 BinNumber, out Int32 ReadAccessLevel, out Int32 WriteAccessLevel, Byte[] ReferenceUrl, Int16 ReferenceUrlLength);

        /// <summary>
        /// IsPidID has no MarshalAs, so it goes as a four-byte BOOL. [Out] makes the marshaler copy
        /// the native results back into VdsidList, BufSize states its capacity, and CountVdsid
        /// returns a count through out.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetExtendedFaultCodeInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetExtendedFaultCodeInfo(Int32 ModHandle, Int64 BinNumber, Boolean IsPidID, Int32 PidSidID, Int16 FMI, Int16 BufSize, [Out] Int32[] VdsidList, out Int16 CountVdsid);

        /// <summary>
        /// Adds AttributeIndex below FaultIndex, the deepest level of the index chain used by these
        /// calls.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeAttributeBinInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultCodeAttributeBinInfo(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 GroupIndex, Int16 FaultIndex, Int16 AttributeIndex, DescriptionType DescriptionType, Byte[] Description, Int16 DescriptionLength, Byte[] ASCIIName, Int16 MaxASCIINameLength);

        /// <summary>
        /// The index parameters nest: vehicle, then component or category, then fault group, then
        /// fault, then attribute. Each Count call takes the indexes of the levels above the one it
        /// counts.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetComponentCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetComponentCount(Int32 ModHandle, Int16 VehicleIndex, out Int16 Count);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetCategoryCount(Int32 ModHandle, Int16 VehicleIndex, out Int16 CategoryCount);

        /// <summary>
        /// Needs both a vehicle index and a component index, since fault groups sit under a
        /// component.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetFaultGroupCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultGroupCount(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, out Int16 GroupCount);

        /// <summary>
        /// Counts faults in one group; the index values it bounds feed the FaultIndex parameters of
        /// the calls above.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetFaultGroupFaultCodeCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultGroupFaultCodeCount(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 FaultGroupIndex, out Int16 Count);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeAttributeCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultCodeAttributeCount(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 FaultGroupIndex, Int16 FaultIndex, out Int16 Count);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryDatapointCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetCategoryDatapointCount(Int32 ModHandle, Int16 VehicleIndex, Int16 CategoryIndex, out Int16 Count);

        [DllImport(LibraryName, EntryPoint = "WI_GetComponentDatapointCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetComponentDatapointCount(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, out Int16 Count);

        /// <summary>
        /// The VdsID returned here is the UInt32 key taken by the Vdsid-based datapoint calls
        /// further down.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetComponentDatapointID", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetComponentDatapointID(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 DatapointIndex, out UInt32 VdsID);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryDatapointID", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetCategoryDatapointID(Int32 ModHandle, Int16 VehicleIndex, Int16 CategoryIndex, Int16 DatapointIndex, out UInt32 VdsID);

        [DllImport(LibraryName, EntryPoint = "WI_GetComponentVisibility", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetComponentVisibility(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, out Boolean Visible);

        /// <summary>
        /// Names the vehicle and component by string instead of by index, unlike
        /// WI_GetComponentVisibility. Both strings use the default Unicode marshaling.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetComponentEnabledState", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetComponentEnabledState(Int32 ModHandle, String VehicleName, String ComponentName, out Boolean Enabled);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryVisibility", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetCategoryVisibility(Int32 ModHandle, Int16 VehicleIndex, Int16 CategoryIndex, out Boolean Visible);

        /// <summary>
        /// Reverse lookup from a 64-bit BinNumber to the Int16 FaultIndex used by the index-based
        /// fault calls.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeIndexByBinaryNumber", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultCodeIndexByBinaryNumber(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 FaultGroupIndex, Int64 BinNumber, out Int16 FaultIndex);

        /// <summary>
        /// BufSize is out, so the managed side never assigns it before the call. The capacity of
        /// Value has to be large enough on its own.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeTips", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultCodeTips(Int32 ModHandle, Int32 GroupID, Int64 BinNumber, StringBuilder Value, out Int16 BufSize);

        /// <summary>
        /// Turns one fault-group ID into the three indexes that the index-based fault calls above
        /// take.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetIndexValuesForFaultGroupByID", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetIndexValuesForFaultGroupByID(Int32 ModHandle, UInt32 FaultGroupID, out Int16 VehicleIndex, out Int16 ComponentIndex, out Int16 FaultGroupIndex);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeAttributeIDByIndex", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultCodeAttributeIDByIndex(Int32 ModHandle, Int32 FaultGroupID, Int64 BinNumber, Int16 AttrIndex, out Int16 AttributeID);

        /// <summary>
        /// AttrName has no length argument, so the array size the caller chooses is the only limit.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeAttributeNameByIndex", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultCodeAttributeNameByIndex(Int32 ModHandle, Int16 VehicleIndex, Int16 ComponentIndex, Int16 GroupIndex, Int16 FaultIndex, Int16 AttrIndex, Byte[] AttrName);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryType", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetCategoryType(Int32 ModHandle, Int16 VehicleIndex, Int16 CategoryIndex, out XvdsCategoryType CategoryType);

        [DllImport(LibraryName, EntryPoint = "WI_GetVehicleCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetVehicleCount(Int32 ModHandle, out Int16 VehicleCount);

        /// <summary>
        /// Keyed by Vdsid instead of by the vehicle and category indexes that the other BinInfo
        /// calls take.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDatapointBinInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDatapointBinInfo(Int32 ModHandle, UInt32 Vdsid, DescriptionType DescriptionType, Byte[] Description, Int16 DescriptionLength, Byte[] ASCIIName, Int16 MaxASCIINameLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetDatapointCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDatapointCount(Int32 ModHandle, out Int16 Count);

        /// <summary>
        /// Index and the count from WI_GetDatapointCount are both Int16.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDatapointID", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDatapointID(Int32 ModHandle, Int16 Index, out UInt32 VdsID);

        /// <summary>
        /// MaxBufSize states the capacity of Vdsids, and VdsidCount returns a count through out.
        /// The same pattern is used by WI_GetFaultRelatedVDSIDs.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetVDSIDsForPID", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetVDSIDsForPID(Int32 ModHandle, UInt32 PID, Int16 MaxBufSize, UInt32[] Vdsids, out Int16 VdsidCount);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultRelatedVDSIDs", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetFaultRelatedVDSIDs(Int32 ModHandle, Int64 BinNumber, Int16 MaxBufSize, UInt32[] Vdsids, out Int16 VdsidCount);

        /// <summary>
        /// Takes an Int32 named Context where its neighbours take ModHandle. ValueType and
        /// ReturnLength come back through out, and ValStr is bounded only by ValLen.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDatapointValue", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDatapointValue(Int32 Context, UInt32 VdsID, UnitType UnitType, out NotificationType ValueType, Byte[] ValStr, Int32 ValLen, out Int32 ReturnLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetDatapointVisibility", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDatapointVisibility(Int32 ModHandle, UInt32 VdsID, out Boolean Visible);

        /// <summary>
        /// XvdsTime and XvdsAttribute are passed by value as declared, so their marshaled layout
        /// must match the native parameters.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDatapointAttribute", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDatapointAttribute(Int32 ModHandle, UInt32 DatapointID, XvdsTime HistoryID, XvdsAttribute AttributeMask,
            ReturnType returnType, Byte[] ValStr, Int32 ValLen, out Int32 ReturnLen);

        /// <summary>
        /// MaxCountVdsids is by ref, so the caller's capacity goes in and the native side can write
        /// a different value back. CategoryIndex comes back through out.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryDPs", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetCategoryDPs(Int32 ModHandle, Int16 VehicleIndex, Int32 CategoryID, UInt32[] Vdsids, ref Int16 MaxCountVdsids, out Int16 CategoryIndex);

        /// <summary>
        /// Same buffer pattern as WI_GetCategoryDPs, but addressed by category index rather than
        /// category ID.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryDPIDsByIndex", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetCategoryDPIDsByIndex(Int32 Context, Int16 VehicleIndex, Int16 CategoryIndex, UInt32[] Vdsids, ref Int16 DPCount);

        /// <summary>
        /// OutCatIDBufSize is by ref and works as the in-and-out size of OutCatIDBuff.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDPContainerCategoriesID", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDPContainerCategoriesID(Int32 ModHandle, UInt32 Vdsid, Int32[] OutCatIDBuff, ref Int16 OutCatIDBufSize);

        /// <summary>
        /// The enum-group calls nest the same way: a group count, then info per group, then an item
        /// count per group, then info per item.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDPEnumGroupCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDPEnumGroupCount(Int32 ModHandle, UInt32 Vdsid, out Int16 GroupCount);

        /// <summary>
        /// GroupResID is an Int32 resource ID of the kind WI_LoadResourceString takes.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDPEnumGroupInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDPEnumGroupInfo(Int32 ModHandle, UInt32 Vdsid, Int16 GroupIndex, out Int32 GroupID, out Int32 GroupResID);

        [DllImport(LibraryName, EntryPoint = "WI_GetDPEnumGroupItemCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDPEnumGroupItemCount(Int32 ModHandle, UInt32 Vdsid, Int16 GroupIndex, out Int16 ItemCount);

        /// <summary>
        /// Format has no length argument, so its allocated size is the only limit.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDPEnumGroupItemInfo", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetDPEnumGroupItemInfo(Int32 ModHandle, UInt32 Vdsid, Int16 GroupIndex, Int16 ItemIndex, out Int32 ItemID, out Int32 ItemResID, out Int32 ItemValue, Byte[] Format);

        /// <summary>
        /// DescriptionLength is the only bound the native side gets for the StringBuilder.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_LoadResourceString", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_LoadResourceString(Int32 ModHandle, Int32 ResID, DescriptionType DescriptionType, StringBuilder Description, Int16 DescriptionLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetPIDForVDSID", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetPIDForVDSID(Int32 ModHandle, UInt32 Vdsid, out UInt32 PID);

        /// <summary>
        /// IsSuite is marshaled as one byte through UnmanagedType.U1, unlike the four-byte Boolean
        /// default used elsewhere. Without the attribute, the managed side would read four bytes
        /// where the native side writes one. All other results are out, so nothing needs
        /// initialising.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetExtendedModuleDefinitionByIndex", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetExtendedModuleDefinitionByIndex(Int16 Index, out Int16 AppID, out Int32 ModuleID, StringBuilder AppDesc, Int16 AppDescSize, out Byte Major, out Byte Minor, out Byte Revision, out Byte Build, [MarshalAs(UnmanagedType.U1)] out bool IsSuite, out RegistrationStatus Status, out Int16 UsageCount, out Int16 MaxEvaluationCount);

        /// <summary>
        /// No EntryPoint is given, so the runtime looks up the method name itself, and renaming
        /// this C# method changes which native symbol is bound.
        /// </summary>
        [DllImport(LibraryName)]
        public static extern Int16 WI_GetInstalledModulesCount(out Int16 Count);

        /// <summary>
        /// Unlike the extended variant, every result here is by ref, so each variable must be
        /// initialised before the call, and revision and build are not returned.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetModuleDefinitionByIndex", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetModuleDefinitionByIndex(Int16 index, ref Int16 appId, ref Int32 moduleId, StringBuilder appDescription, Int16 appDescriptionLength, ref Byte major, ref Byte minor, ref RegistrationStatus registrationStatus, ref Int16 usageCount, ref Int16 maxEvaluationCount);

        /// <summary>
        /// Also bound by the method name alone, with the default CharSet; it has no string
        /// parameter, so the CharSet has no effect.
        /// </summary>
        [DllImport(LibraryName)]
        public static extern Int16 WI_GetSuiteSubModulesCount(Int16 SuiteID, out Int16 Count);

        [DllImport(LibraryName, EntryPoint = "WI_GetSuiteSubModuleDefinitionByIndex", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetSuiteSubModuleDefinitionByIndex(Int16 Index, Int16 SuiteID, out Int32 ModuleID, StringBuilder AppDesc, Int16 AppDescSize, out Byte Major, out Byte Minor, out Byte Revision, out Byte Build);

        /// <summary>
        /// Takes a ModuleID, not a ModHandle, and is bound by its method name.
        /// </summary>
        [DllImport(LibraryName)]
        public static extern Int16 WI_IncrementUsageCount(Int32 ModuleID);

        [DllImport(LibraryName, EntryPoint = "WI_GetReceivedFaultCodeCount", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetReceivedFaultCodeCount(Int32 ModHandle, out Int16 Count);

        /// <summary>
        /// Same as WI_GetReceivedFaultCodeCount, filtered by a FaultType argument.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetReceivedFaultCodeCountEx", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetReceivedFaultCodeCountEx(Int32 ModHandle, FaultType faultType, out Int16 Count);

        /// <summary>
        /// Two overloads bind the same native symbol. The C# signature decides how many arguments
        /// reach it, so callers choose the overload by whether they want Key back.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetReceivedFaultCode", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetReceivedFaultCode(Int32 ModHandle, Int16 FaultIndex, out UInt32 GroupID, out Int64 BinNumber, out UInt32 TimeStamp, out Boolean Cleared);

        [DllImport(LibraryName, EntryPoint = "WI_GetReceivedFaultCode", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetReceivedFaultCode(Int32 ModHandle, Int16 FaultIndex, out UInt32 GroupID, out Int64 BinNumber, out UInt32 TimeStamp, out Boolean Cleared, out Int32 Key);

        /// <summary>
        /// Overloaded the same way as WI_GetReceivedFaultCode, with a FaultType ahead of the index.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetReceivedFaultCodeEx", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetReceivedFaultCodeEx(Int32 ModHandle, FaultType faultType, Int16 FaultIndex, out UInt32 GroupID, out Int64 BinNumber, out UInt32 TimeStamp, out Boolean Cleared);

        [DllImport(LibraryName, EntryPoint = "WI_GetReceivedFaultCodeEx", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetReceivedFaultCodeEx(Int32 ModHandle, FaultType faultType, Int16 FaultIndex, out UInt32 GroupID, out Int64 BinNumber, out UInt32 TimeStamp, out Boolean Cleared, out Int32 Key);

        /// <summary>
        /// ClearAll has no MarshalAs, so it goes as a four-byte BOOL; ComponentName uses the
        /// default Unicode marshaling.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_ClearControllerFaultCodes", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearControllerFaultCodes(Int32 ModHandle, String ComponentName, Boolean ClearAll);

        [DllImport(LibraryName, EntryPoint = "WI_RetrieveFaultCodes", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_RetrieveFaultCodes(Int32 ModHandle);

        [DllImport(LibraryName, EntryPoint = "WI_SetFaultGroupCleared", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetFaultGroupCleared(Int32 ModHandle, UInt32 FaultGroupID);

        [DllImport(LibraryName, EntryPoint = "WI_SetAllFaultsCleared", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetAllFaultsCleared(Int32 ModHandle);

        /// <summary>
        /// Both overloads share one entry point, the second passing an extra Key by value. Value
        /// has no length argument.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetScaledAttributeByID", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetScaledAttributeByID(Int32 ModHandle, Int32 GroupID, Int64 BinNumber, DescriptionType FormatType, Int32 AttributeID, Byte[] Value);

        [DllImport(LibraryName, EntryPoint = "WI_GetScaledAttributeByID", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetScaledAttributeByID(Int32 ModHandle, Int32 GroupID, Int64 BinNumber, DescriptionType FormatType, Int32 AttributeID, Byte[] Value, Int32 Key);

        /// <summary>
        /// Same pair as the ByID calls, but the attribute is named by a default-marshaled Unicode
        /// string.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetScaledAttributeByName", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetScaledAttributeByName(Int32 ModHandle, Int32 GroupID, Int64 BinNumber, DescriptionType FormatType, String AttributeName, Byte[] Value);

        [DllImport(LibraryName, EntryPoint = "WI_GetScaledAttributeByName", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetScaledAttributeByName(Int32 ModHandle, Int32 GroupID, Int64 BinNumber, DescriptionType FormatType, String AttributeName, Byte[] Value, Int32 Key);

        /// <summary>
        /// Key here is by value, matching the Key returned by the out overloads of
        /// WI_GetReceivedFaultCode.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_ClearControllerFaultCode", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearControllerFaultCode(Int32 ModHandle, UInt32 GroupID, Int64 BinNumber, Int32 Key);

        /// <summary>
        /// The runtime builds a native thunk for the delegate that stays valid only while the
        /// delegate is reachable. The caller must hold a managed reference to Func until the
        /// matching Clear call returns, or a later native callback can hit a collected delegate.
        /// The same applies to every callback setter below.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetDatapointCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetDatapointCallBack(DatapointCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearDatapointCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearDatapointCallBack();

        /// <summary>
        /// Same lifetime rule as WI_SetDatapointCallBack applies to func.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetDPNotifyWithReasonCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetDPNotifyWithReasonCallBack(DatapointWithReasonCallback func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearDPNotifyWithReasonCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearDPNotifyWithReasonCallBack();

        [DllImport(LibraryName, EntryPoint = "WI_SetFaultCodeCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetFaultCodeCallBack(FaultCodeCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearFaultCodeCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearFaultCodeCallBack();

        [DllImport(LibraryName, EntryPoint = "WI_SetConnectionStatusCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetConnectionStatusCallBack(ConnectionStatusCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearConnectionStatusCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearConnectionStatusCallBack();

        [DllImport(LibraryName, EntryPoint = "WI_SetGeneralMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetGeneralMsgCallBack(GeneralMsgCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearGeneralMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearGeneralMsgCallBack();

        [DllImport(LibraryName, EntryPoint = "WI_SetDataInputMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetDataInputMsgCallBack(DataInputMsgCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearDataInputMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearDataInputMsgCallBack();

        [DllImport(LibraryName, EntryPoint = "WI_SetGaugeMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetGaugeMsgCallBack(GaugeMsgCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearGaugeMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearGaugeMsgCallBack();

        [DllImport(LibraryName, EntryPoint = "WI_SetHeartBeatStatusCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetHeartBeatStatusCallBack(HeartbeatCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearHeartBeatStatusCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearHeartBeatStatusCallBack();

        /// <summary>
        /// Each setter above also has its own Clear method, so delegate references kept for the
        /// native side should outlive whichever clear call is used.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_ClearAllCallbacks", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearAllCallbacks();

        /// <summary>
        /// The out Cookie is the Int32 that WI_ClearDPNotify later takes. OneShot has no MarshalAs
        /// and goes as a four-byte BOOL.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetDPNotify", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetDPNotify(Int32 ModHandle, UInt32 Vdsid, NotificationType NotifType, Boolean OneShot, out Int32 Cookie);

        /// <summary>
        /// Registers many Vdsids in one call without a cookie; they are cleared by passing the ids
        /// to WI_ClearDPNotifyEx.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetDPNotifyEx", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetDPNotifyEx(Int32 ModHandle, UInt32[] Vdsids, Int16 VdsidCount, NotificationType NotifType, Boolean OneShot);

        /// <summary>
        /// Both flags carry an explicit four-byte Bool marshaling, the same width the default gives
        /// the unattributed Boolean of WI_SetDPNotifyEx.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SubscribeForDPNotifications", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SubscribeForDPNotifications(Int32 lModHandle, UInt32[] ulVdsid, Int16 count, NotificationType entType, [MarshalAs(UnmanagedType.Bool)] Boolean bOneShot, [MarshalAs(UnmanagedType.Bool)] Boolean bCurrentValueNotifyEnabled);

        [DllImport(LibraryName, EntryPoint = "WI_ClearDPNotify", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearDPNotify(Int32 Cookie);

        [DllImport(LibraryName, EntryPoint = "WI_ClearDPNotifyEx", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearDPNotifyEx(Int32 ModHandle, UInt32[] Vdsids, Int16 VdsidBufSize);

        /// <summary>
        /// Same cookie pattern as WI_SetDPNotify, paired with WI_ClearFaultNotify.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetFaultNotify", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetFaultNotify(Int32 ModHandle, UInt32 Vdsid, NotificationType NotifType, Boolean OneShot, out Int32 Cookie);

        [DllImport(LibraryName, EntryPoint = "WI_ClearFaultNotify", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearFaultNotify(Int32 Cookie);

        /// <summary>
        /// Set and clear here take only the module handle, with no cookie to track.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetModNotify", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetModNotify(Int32 ModHandle);

        [DllImport(LibraryName, EntryPoint = "WI_ClearModNotify", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearModNotify(Int32 ModHandle);

        /// <summary>
        /// AbortFlag goes as a four-byte BOOL by default.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetAbort", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetAbort(Int32 ModHandle, Boolean AbortFlag);

        /// <summary>
        /// Same delegate lifetime rule as the other callback setters.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetGenericDataInputMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetGenericDataInputMsgCallBack(GenericDataInputMsgCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearGenericDataInputMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearGenericDataInputMsgCallBack();

        [DllImport(LibraryName, EntryPoint = "WI_SetGenericMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetGenericMsgCallBack(GenericMsgCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearGenericMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearGenericMsgCallBack();

        /// <summary>
        /// Same delegate lifetime rule applies to Func.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetFaultInfoCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SetFaultInfoCallBack(FaultInfoCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_ClearFaultInfoCallBack", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_ClearFaultInfoCallBack();

        /// <summary>
        /// All three results are out and need no initialising. The two enums must match the native
        /// widths.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetCurrentPowerState", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_GetCurrentPowerState(out PowerSource Power_Source, out BatteryStatus Battery_Flag, out UInt32 Battery_Charge_Percent);

        /// <summary>
        /// The power cookie is an Int16, unlike the Int32 cookies of the notification calls. Func
        /// must stay reachable until WI_UnsubscribePowerNotifications, and Param is by ref, so its
        /// IntPtr value can be read and replaced by the native side.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SubscribePowerNotifications", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_SubscribePowerNotifications(out Int16 Cookie, PowerNotificationCallback Func, ref IntPtr Param);

        /// <summary>
        /// Takes the Int16 cookie written by WI_SubscribePowerNotifications.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_UnsubscribePowerNotifications", CharSet = CharSet.Unicode)]
        public static extern Int16 WI_UnsubscribePowerNotifications(Int16 Cookie);
    }
}
