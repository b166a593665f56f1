/*
 * Declares the engine's native functions for the runtime's platform-invoke marshaler. The
 * marshaler loads the library named by LibraryName at the first call and converts each argument at
 * the boundary. Because of CharSet.Unicode, every string and StringBuilder crosses as UTF-16.
 * Enums cross as their underlying integers, blittable arrays such as uint[] and int[] are pinned
 * and passed as pointers, and delegates become native function pointers. EntryPoint repeats each
 * name, so renaming a C# method leaves the native symbol it binds to unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// P/Invoke entry points of the native XVDS engine on Windows (UTF-16 strings). Every call
    /// returns the engine's 16-bit status code unchanged.
    /// </summary>
    internal static class XvdsApiWin
    {
        /// <summary>
        /// The name has no extension, so on Windows the loader appends .dll and searches the usual
        /// DLL locations. A missing library surfaces as DllNotFoundException at the first call into
        /// it, not at startup.
        /// </summary>
        private const string LibraryName = "guiapi";

        [DllImport(LibraryName, EntryPoint = "WI_StartSingleFileLogging", CharSet = CharSet.Unicode)]
        public static extern short WI_StartSingleFileLogging(string FileName, int MaxFileSize, LogFileOptions Options);

        /// <summary>
        /// The LogAuthor array is passed as a pointer to its first element. AuthorCount is the only
        /// length the native side sees, so it must not exceed Authors.Length.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetLoggedAuthors", CharSet = CharSet.Unicode)]
        public static extern short WI_SetLoggedAuthors(LogAuthor[] Authors, int AuthorCount);

        [DllImport(LibraryName, EntryPoint = "WI_StopSingleFileLogging", CharSet = CharSet.Unicode)]
        public static extern short WI_StopSingleFileLogging();

        /// <summary>
        /// This is the only one of the four logging calls that takes a module handle.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_WriteMsgToLog", CharSet = CharSet.Unicode)]
        public static extern short WI_WriteMsgToLog(int ModHandle, LogSeverity Severity, LogEntryOptions Options, LogAuthor Author, string Message);

        /// <summary>
        /// SetLastError is left at its default of false, so Marshal.GetLastWin32Error says nothing
        /// about these calls. Failure is visible only in the returned short.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_CategorySelectionNotify", CharSet = CharSet.Unicode)]
        public static extern short WI_CategorySelectionNotify(int ModHandle, string CategoryName);

        /// <summary>
        /// UnitType crosses as its underlying integer, so any value the C# enum holds, named or
        /// not, reaches the engine unchanged.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_ChangeUnit", CharSet = CharSet.Unicode)]
        public static extern short WI_ChangeUnit(int ModHandle, UnitType Unit);

        [DllImport(LibraryName, EntryPoint = "WI_ClearAllCallbacks", CharSet = CharSet.Unicode)]
        public static extern short WI_ClearAllCallbacks();

        [DllImport(LibraryName, EntryPoint = "WI_ClearControllerFaultCode", CharSet = CharSet.Unicode)]
        public static extern short WI_ClearControllerFaultCode(int ModHandle, uint GroupID, long BinNumber, int Key);

        /// <summary>
        /// A bool without MarshalAs is marshaled as a 4-byte Win32 BOOL, so ClearAll goes across as
        /// an int of 0 or 1.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_ClearControllerFaultCodes", CharSet = CharSet.Unicode)]
        public static extern short WI_ClearControllerFaultCodes(int ModHandle, string ComponentName, bool ClearAll);

        /// <summary>
        /// uint[] is blittable, so the array is pinned for the duration of the call and the engine
        /// works on the caller's memory directly, with no copy.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_ClearDPNotifyEx", CharSet = CharSet.Unicode)]
        public static extern short WI_ClearDPNotifyEx(int ModHandle, uint[] Vdsids, short VdsidBufSize);

        [DllImport(LibraryName, EntryPoint = "WI_ClearFaultNotify", CharSet = CharSet.Unicode)]
        public static extern short WI_ClearFaultNotify(int Cookie);

        [DllImport(LibraryName, EntryPoint = "WI_Destroy", CharSet = CharSet.Unicode)]
        public static extern short WI_Destroy();

        /// <summary>
        /// For a StringBuilder, the marshaler allocates a native buffer of Capacity characters plus
        /// a terminator. It copies the current text in, lets the engine write, then copies back up
        /// to the first null. A capacity of 256 gives 257 UTF-16 units, or 514 bytes. DescrLen
        /// travels separately and has to stay within that buffer.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetApplicationDesc", CharSet = CharSet.Unicode)]
        public static extern short WI_GetApplicationDesc(int ModHandle, StringBuilder ApplicationDesc, short DescrLen, DescriptionType TextType);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryBinInfo", CharSet = CharSet.Unicode)]
        public static extern short WI_GetCategoryBinInfo(int ModHandle, short VehicleIndex, short CategoryIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength);

        /// <summary>
        /// ref passes the address of the caller's enum variable, so the engine can read it and
        /// overwrite it with any integer, including one no member names.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryBinInfoByID", CharSet = CharSet.Unicode)]
        public static extern short WI_GetCategoryBinInfoByID(int ModHandle, short VehicleIndex, short CategoryID, ref XvdsCategoryType CatType, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryCount", CharSet = CharSet.Unicode)]
        public static extern short WI_GetCategoryCount(int ModHandle, short VehicleIndex, out short CategoryCount);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryDatapointCount", CharSet = CharSet.Unicode)]
        public static extern short WI_GetCategoryDatapointCount(int ModHandle, short VehicleIndex, short CategoryIndex, out short Count);

        /// <summary>
        /// DPCount is passed by address, so the engine can both read that short and rewrite it in
        /// the same call that fills the pinned Vdsids array.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryDPIDsByIndex", CharSet = CharSet.Unicode)]
        public static extern short WI_GetCategoryDPIDsByIndex(int Context, short VehicleIndex, short CategoryIndex, uint[] Vdsids, ref short DPCount);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryDPs", CharSet = CharSet.Unicode)]
        public static extern short WI_GetCategoryDPs(int ModHandle, short VehicleIndex, int CategoryID, uint[] Vdsids, ref short MaxCountVdsids, out short CategoryIndex);

        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryType", CharSet = CharSet.Unicode)]
        public static extern short WI_GetCategoryType(int ModHandle, short VehicleIndex, short CategoryIndex, out XvdsCategoryType CategoryType);

        /// <summary>
        /// Visible carries no MarshalAs, so it reads back under the default 4-byte BOOL rule, where
        /// any nonzero int becomes true.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetCategoryVisibility", CharSet = CharSet.Unicode)]
        public static extern short WI_GetCategoryVisibility(int ModHandle, short VehicleIndex, short CategoryIndex, out bool Visible);

        [DllImport(LibraryName, EntryPoint = "WI_GetComponentCount", CharSet = CharSet.Unicode)]
        public static extern short WI_GetComponentCount(int ModHandle, short VehicleIndex, out short Count);

        [DllImport(LibraryName, EntryPoint = "WI_GetDatapointAttribute", CharSet = CharSet.Unicode)]
        public static extern short WI_GetDatapointAttribute(int ModHandle, uint DatapointID, XvdsTime HistoryID, XvdsAttribute AttributeMask, ReturnType returnType, StringBuilder ValStr, int ValLen, out int ReturnLen);

        [DllImport(LibraryName, EntryPoint = "WI_GetDatapointBinInfo", CharSet = CharSet.Unicode)]
        public static extern short WI_GetDatapointBinInfo(int ModHandle, uint Vdsid, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetDatapointValue", CharSet = CharSet.Unicode)]
        public static extern short WI_GetDatapointValue(int Context, uint VdsID, UnitType UnitType, out NotificationType ValueType, StringBuilder ValStr, int ValLen, out int ReturnLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetDictionaryValue", CharSet = CharSet.Unicode)]
        public static extern short WI_GetDictionaryValue(string Key, StringBuilder Value, out short nBuffSize);

        /// <summary>
        /// int[] is blittable like uint[], so it is pinned for the call, and OutCatIDBufSize goes
        /// in and comes back through the same short.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDPContainerCategoriesID", CharSet = CharSet.Unicode)]
        public static extern short WI_GetDPContainerCategoriesID(int ModHandle, uint Vdsid, int[] OutCatIDBuff, ref short OutCatIDBufSize);

        [DllImport(LibraryName, EntryPoint = "WI_GetDPEnumGroupCount", CharSet = CharSet.Unicode)]
        public static extern short WI_GetDPEnumGroupCount(int ModHandle, uint Vdsid, out short GroupCount);

        [DllImport(LibraryName, EntryPoint = "WI_GetDPEnumGroupItemCount", CharSet = CharSet.Unicode)]
        public static extern short WI_GetDPEnumGroupItemCount(int ModHandle, uint Vdsid, short GroupIndex, out short ItemCount);

        /// <summary>
        /// Format is copied into a temporary null-terminated UTF-16 buffer that is freed when the
        /// call returns, so the engine cannot hold on to that pointer afterwards.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDPEnumGroupItemInfo", CharSet = CharSet.Unicode)]
        public static extern short WI_GetDPEnumGroupItemInfo(int ModHandle, uint Vdsid, short GroupIndex, short ItemIndex, out int ItemID, out int ItemResID, out int ItemValue, string Format);

        /// <summary>
        /// MarshalAs(UnmanagedType.Bool) spells out the same 4-byte BOOL that a plain bool gets by
        /// default, as in WI_GetCategoryVisibility.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetDPStatus", CharSet = CharSet.Unicode)]
        public static extern short WI_GetDPStatus(int ModHandle, uint VdsId, [MarshalAs(UnmanagedType.Bool)] out bool Visible, [MarshalAs(UnmanagedType.Bool)] out bool Enabled);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeAttributeBinInfo", CharSet = CharSet.Unicode)]
        public static extern short WI_GetFaultCodeAttributeBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, short AttributeIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeAttributeCount", CharSet = CharSet.Unicode)]
        public static extern short WI_GetFaultCodeAttributeCount(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, short FaultIndex, out short Count);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeAttributeIDByIndex", CharSet = CharSet.Unicode)]
        public static extern short WI_GetFaultCodeAttributeIDByIndex(int ModHandle, int FaultGroupID, long BinNumber, short AttrIndex, out short AttributeID);

        /// <summary>
        /// BinNumber is a 64-bit long. It and the other scalar outputs are written through pointers
        /// to the caller's own variables.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeBinExtendedInfo", CharSet = CharSet.Unicode)]
        public static extern short WI_GetFaultCodeBinExtendedInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, int MaxASCIINameLength, out long BinNumber, out int ReadAccessLevel, out int WriteAccessLevel, out string ReferenceUrl, short ReferenceUrlLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeIndexByBinaryNumber", CharSet = CharSet.Unicode)]
        public static extern short WI_GetFaultCodeIndexByBinaryNumber(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, long BinNumber, out short FaultIndex);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultCodeTips", CharSet = CharSet.Unicode)]
        public static extern short WI_GetFaultCodeTips(int ModHandle, int GroupID, long BinNumber, StringBuilder Value, out short BufSize);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultGroupBinInfo", CharSet = CharSet.Unicode)]
        public static extern short WI_GetFaultGroupBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, DescriptionType DescriptionType, out uint Vdsid, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultGroupCount", CharSet = CharSet.Unicode)]
        public static extern short WI_GetFaultGroupCount(int ModHandle, short VehicleIndex, short ComponentIndex, out short GroupCount);

        [DllImport(LibraryName, EntryPoint = "WI_GetFaultRelatedVDSIDs", CharSet = CharSet.Unicode)]
        public static extern short WI_GetFaultRelatedVDSIDs(int ModHandle, long BinNumber, short MaxBufSize, uint[] Vdsids, out short VdsidCount);

        [DllImport(LibraryName, EntryPoint = "WI_GetIndexValuesForFaultGroupByID", CharSet = CharSet.Unicode)]
        public static extern short WI_GetIndexValuesForFaultGroupByID(int ModHandle, uint FaultGroupID, out short VehicleIndex, out short ComponentIndex, out short FaultGroupIndex);

        [DllImport(LibraryName, EntryPoint = "WI_GetReceivedFaultCodeCount", CharSet = CharSet.Unicode)]
        public static extern short WI_GetReceivedFaultCodeCount(int ModHandle, out short Count);

        [DllImport(LibraryName, EntryPoint = "WI_GetScaledAttributeByID", CharSet = CharSet.Unicode)]
        public static extern short WI_GetScaledAttributeByID(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, int AttributeID, StringBuilder Value, int Key);

        /// <summary>
        /// dwUdisInCount is passed by value as a uint, while dwVdsIdsOutCount is passed by address,
        /// so only the second can be rewritten by the engine.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_GetVdsIdsFromUdiList", CharSet = CharSet.Unicode)]
        public static extern short WI_GetVdsIdsFromUdiList(int lModHandle, int[] adwUdisIn, uint dwUdisInCount, uint[] adwVdsIdsOut, ref uint dwVdsIdsOutCount);

        [DllImport(LibraryName, EntryPoint = "WI_GetVehicleCount", CharSet = CharSet.Unicode)]
        public static extern short WI_GetVehicleCount(int ModHandle, out short VehicleCount);

        [DllImport(LibraryName, EntryPoint = "WI_Initialize", CharSet = CharSet.Unicode)]
        public static extern short WI_Initialize(string Transport, string Language);

        [DllImport(LibraryName, EntryPoint = "WI_LoadResourceString", CharSet = CharSet.Unicode)]
        public static extern short WI_LoadResourceString(int ModHandle, int ResID, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength);

        [DllImport(LibraryName, EntryPoint = "WI_RegisterModuleEx", CharSet = CharSet.Unicode)]
        public static extern short WI_RegisterModuleEx(out int ModHandle, int ModuleID, string Language, string BinFileName, string RP1210Name);

        /// <summary>
        /// pModuleInfo is a blittable byte[], so it is pinned and passed as a pointer to its first
        /// byte. The array's length does not travel with it.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_RegisterWithModuleInfo", CharSet = CharSet.Unicode)]
        public static extern short WI_RegisterWithModuleInfo(out int ModHandle, int Index, string Language, string RP1210Name, byte[] pModuleInfo);

        /// <summary>
        /// IOParam becomes a UTF-16 buffer while IOParamRaw is a pinned byte array, so text and raw
        /// bytes take separate channels, each with its own ref size.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_RunVehicleAppCommand", CharSet = CharSet.Unicode)]
        public static extern short WI_RunVehicleAppCommand(int ModHandle, VehicleAppCommand Command, StringBuilder IOParam, ref short IOParamBufSize, byte[] IOParamRaw, ref short IOParamRawBufSize, ref int Result);

        [DllImport(LibraryName, EntryPoint = "WI_SendUIMsgResp", CharSet = CharSet.Unicode)]
        public static extern short WI_SendUIMsgResp(int ModHandle, short Selection, string Data);

        [DllImport(LibraryName, EntryPoint = "WI_SetAbort", CharSet = CharSet.Unicode)]
        public static extern short WI_SetAbort(int ModHandle, bool AbortFlag);

        /// <summary>
        /// A delegate argument is turned into a native function pointer that calls back into it.
        /// That pointer works only while the delegate object is alive, and the marshaler does not
        /// keep the delegate alive once this call returns.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetConnectionStatusCallBack", CharSet = CharSet.Unicode)]
        public static extern short WI_SetConnectionStatusCallBack(ConnectionStatusCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_SetDataInputMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern short WI_SetDataInputMsgCallBack(DataInputMsgCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_SetDictionaryValue", CharSet = CharSet.Unicode)]
        public static extern short WI_SetDictionaryValue(string Key, string Value);

        /// <summary>
        /// The callback's calling convention comes from the delegate type's
        /// UnmanagedFunctionPointer attribute if it has one. Without that attribute, the Winapi
        /// default applies, as it does for these imports, which is stdcall on 32-bit Windows.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetDPNotifyWithReasonCallBack", CharSet = CharSet.Unicode)]
        public static extern short WI_SetDPNotifyWithReasonCallBack(DatapointWithReasonCallback func);

        [DllImport(LibraryName, EntryPoint = "WI_SetFaultCodeCallBack", CharSet = CharSet.Unicode)]
        public static extern short WI_SetFaultCodeCallBack(FaultCodeCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_SetFaultInfoCallBack", CharSet = CharSet.Unicode)]
        public static extern short WI_SetFaultInfoCallBack(FaultInfoCallback Func);

        /// <summary>
        /// OneShot crosses as a 4-byte BOOL, and Cookie is written through a pointer to the
        /// caller's int.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SetFaultNotify", CharSet = CharSet.Unicode)]
        public static extern short WI_SetFaultNotify(int ModHandle, uint Vdsid, NotificationType NotifType, bool OneShot, out int Cookie);

        [DllImport(LibraryName, EntryPoint = "WI_SetGaugeMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern short WI_SetGaugeMsgCallBack(GaugeMsgCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_SetGeneralMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern short WI_SetGeneralMsgCallBack(GeneralMsgCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_SetGenericDataInputMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern short WI_SetGenericDataInputMsgCallBack(GenericDataInputMsgCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_SetGenericMsgCallBack", CharSet = CharSet.Unicode)]
        public static extern short WI_SetGenericMsgCallBack(GenericMsgCallback Func);

        [DllImport(LibraryName, EntryPoint = "WI_SubscribeForDPNotifications", CharSet = CharSet.Unicode)]
        public static extern short WI_SubscribeForDPNotifications(int lModHandle, uint[] ulVdsid, short count, NotificationType entType, [MarshalAs(UnmanagedType.Bool)] bool bOneShot, [MarshalAs(UnmanagedType.Bool)] bool bCurrentValueNotifyEnabled);

        /// <summary>
        /// ref IntPtr passes the address of a pointer-sized variable, 4 bytes in a 32-bit process
        /// and 8 in a 64-bit one, so the engine can read it and replace it. Func needs the same
        /// lifetime care as the callback setters.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_SubscribePowerNotifications", CharSet = CharSet.Unicode)]
        public static extern short WI_SubscribePowerNotifications(out short Cookie, PowerNotificationCallback Func, ref IntPtr Param);

        /// <summary>
        /// This cookie is a short, while the fault-notification cookie taken by WI_ClearFaultNotify
        /// is an int, so the two are not interchangeable.
        /// </summary>
        [DllImport(LibraryName, EntryPoint = "WI_UnsubscribePowerNotifications", CharSet = CharSet.Unicode)]
        public static extern short WI_UnsubscribePowerNotifications(short Cookie);

        [DllImport(LibraryName, EntryPoint = "WI_UnregisterModule", CharSet = CharSet.Unicode)]
        public static extern short WI_UnregisterModule(int ModHandle);
    }
}
