/*
 * Declares the calls into the native XVDS engine, each returning a short status code. A module
 * handle comes back through an out parameter of WI_RegisterModuleEx or WI_RegisterWithModuleInfo
 * and is passed first to most later calls until WI_UnregisterModule takes it. Text returns through
 * caller-allocated StringBuilder buffers with a length argument next to them, and id lists through
 * caller-allocated arrays whose counts are often passed by ref. Events arrive through delegates
 * registered with the WI_Set...CallBack methods, and subscriptions return cookies that the
 * matching clear or unsubscribe call takes.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// The calls into the native XVDS engine that this library makes; each returns the engine's
    /// status code.
    /// </summary>
    public interface IXvdsApi
    {
        short WI_CategorySelectionNotify(int ModHandle, string CategoryName);

        short WI_ChangeUnit(int ModHandle, UnitType Unit);

        short WI_ClearAllCallbacks();

        short WI_ClearControllerFaultCode(int ModHandle, uint GroupID, long BinNumber, int Key);

        short WI_ClearControllerFaultCodes(int ModHandle, string ComponentName, bool ClearAll);

        /// <summary>
        /// A marshalled array carries no length of its own, so VdsidBufSize travels with Vdsids as
        /// its element count.
        /// </summary>
        short WI_ClearDPNotifyEx(int ModHandle, uint[] Vdsids, short VdsidBufSize);

        /// <summary>
        /// Cookie is the value WI_SetFaultNotify returned through its out parameter.
        /// </summary>
        short WI_ClearFaultNotify(int Cookie);

        short WI_Destroy();

        /// <summary>
        /// The caller allocates ApplicationDesc with room for DescrLen characters, and the engine
        /// writes into it.
        /// </summary>
        short WI_GetApplicationDesc(int ModHandle, StringBuilder ApplicationDesc, short DescrLen, DescriptionType TextType);

        /// <summary>
        /// Description is a caller-sized buffer, while ASCIIName comes back as a new string through
        /// out, with MaxASCIINameLength passed alongside it.
        /// </summary>
        short WI_GetCategoryBinInfo(int ModHandle, short VehicleIndex, short CategoryIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength);

        /// <summary>
        /// CatType is by ref, so the caller sets it before the call and reads it back afterwards.
        /// </summary>
        short WI_GetCategoryBinInfoByID(int ModHandle, short VehicleIndex, short CategoryID, ref XvdsCategoryType CatType, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength);

        short WI_GetCategoryCount(int ModHandle, short VehicleIndex, out short CategoryCount);

        short WI_GetCategoryDatapointCount(int ModHandle, short VehicleIndex, short CategoryIndex, out short Count);

        /// <summary>
        /// The caller allocates Vdsids; DPCount travels both ways by ref, so it must be set before
        /// the call and read again after it. The first parameter is named Context here.
        /// </summary>
        short WI_GetCategoryDPIDsByIndex(int Context, short VehicleIndex, short CategoryIndex, uint[] Vdsids, ref short DPCount);

        /// <summary>
        /// MaxCountVdsids is by ref next to the caller's Vdsids array, and CategoryIndex comes back
        /// through out.
        /// </summary>
        short WI_GetCategoryDPs(int ModHandle, short VehicleIndex, int CategoryID, uint[] Vdsids, ref short MaxCountVdsids, out short CategoryIndex);

        short WI_GetCategoryType(int ModHandle, short VehicleIndex, short CategoryIndex, out XvdsCategoryType CategoryType);

        short WI_GetCategoryVisibility(int ModHandle, short VehicleIndex, short CategoryIndex, out bool Visible);

        short WI_GetComponentCount(int ModHandle, short VehicleIndex, out short Count);

        /// <summary>
        /// ValStr is a caller buffer of ValLen characters, and ReturnLen comes back apart from the
        /// status code.
        /// </summary>
        short WI_GetDatapointAttribute(int ModHandle, uint DatapointID, XvdsTime HistoryID, XvdsAttribute AttributeMask, ReturnType returnType, StringBuilder ValStr, int ValLen, out int ReturnLen);

        short WI_GetDatapointBinInfo(int ModHandle, uint Vdsid, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength);

        short WI_GetDatapointValue(int Context, uint VdsID, UnitType UnitType, out NotificationType ValueType, StringBuilder ValStr, int ValLen, out int ReturnLength);

        /// <summary>
        /// nBuffSize is out only, so no capacity is passed in; the StringBuilder's own capacity is
        /// all the room the engine gets.
        /// </summary>
        short WI_GetDictionaryValue(string Key, StringBuilder Value, out short nBuffSize);

        short WI_GetDPContainerCategoriesID(int ModHandle, uint Vdsid, int[] OutCatIDBuff, ref short OutCatIDBufSize);

        short WI_GetDPEnumGroupCount(int ModHandle, uint Vdsid, out short GroupCount);

        short WI_GetDPEnumGroupItemCount(int ModHandle, uint Vdsid, short GroupIndex, out short ItemCount);

        short WI_GetDPEnumGroupItemInfo(int ModHandle, uint Vdsid, short GroupIndex, short ItemIndex, out int ItemID, out int ItemResID, out int ItemValue, string Format);

        /// <summary>
        /// MarshalAs Bool marshals each flag as a four-byte Win32 BOOL rather than a single byte.
        /// </summary>
        short WI_GetDPStatus(int ModHandle, uint VdsId, [MarshalAs(UnmanagedType.Bool)] out bool Visible, [MarshalAs(UnmanagedType.Bool)] out bool Enabled);

        short WI_GetFaultCodeAttributeBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, short AttributeIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength);

        short WI_GetFaultCodeAttributeCount(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, short FaultIndex, out short Count);

        short WI_GetFaultCodeAttributeIDByIndex(int ModHandle, int FaultGroupID, long BinNumber, short AttrIndex, out short AttributeID);

        /// <summary>
        /// BinNumber is a 64-bit long here and in the other fault-code calls; both ASCIIName and
        /// ReferenceUrl come back as new strings through out.
        /// </summary>
        short WI_GetFaultCodeBinExtendedInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, int MaxASCIINameLength, out long BinNumber, out int ReadAccessLevel, out int WriteAccessLevel, out string ReferenceUrl, short ReferenceUrlLength);

        short WI_GetFaultCodeIndexByBinaryNumber(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, long BinNumber, out short FaultIndex);

        /// <summary>
        /// BufSize is out only, as in WI_GetDictionaryValue.
        /// </summary>
        short WI_GetFaultCodeTips(int ModHandle, int GroupID, long BinNumber, StringBuilder Value, out short BufSize);

        short WI_GetFaultGroupBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, DescriptionType DescriptionType, out uint Vdsid, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength);

        short WI_GetFaultGroupCount(int ModHandle, short VehicleIndex, short ComponentIndex, out short GroupCount);

        /// <summary>
        /// MaxBufSize goes in next to the caller's Vdsids array, and VdsidCount comes back through
        /// out.
        /// </summary>
        short WI_GetFaultRelatedVDSIDs(int ModHandle, long BinNumber, short MaxBufSize, uint[] Vdsids, out short VdsidCount);

        short WI_GetIndexValuesForFaultGroupByID(int ModHandle, uint FaultGroupID, out short VehicleIndex, out short ComponentIndex, out short FaultGroupIndex);

        short WI_GetReceivedFaultCodeCount(int ModHandle, out short Count);

        short WI_GetScaledAttributeByID(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, int AttributeID, StringBuilder Value, int Key);

        /// <summary>
        /// Both counts are uint: the input count is by value and the output count is by ref, read
        /// after the call.
        /// </summary>
        short WI_GetVdsIdsFromUdiList(int lModHandle, int[] adwUdisIn, uint dwUdisInCount, uint[] adwVdsIdsOut, ref uint dwVdsIdsOutCount);

        short WI_GetVehicleCount(int ModHandle, out short VehicleCount);

        short WI_Initialize(string Transport, string Language);

        short WI_LoadResourceString(int ModHandle, int ResID, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength);

        /// <summary>
        /// ModHandle is created here and returned through out; it is the handle that the
        /// module-level calls then take.
        /// </summary>
        short WI_RegisterModuleEx(out int ModHandle, int ModuleID, string Language, string BinFileName, string RP1210Name);

        short WI_RegisterWithModuleInfo(out int ModHandle, int Index, string Language, string RP1210Name, byte[] pModuleInfo);

        /// <summary>
        /// IOParam and IOParamRaw each have a size passed by ref, and Result is by ref too, so all
        /// three are set before the call and read after it.
        /// </summary>
        short WI_RunVehicleAppCommand(int ModHandle, VehicleAppCommand Command, StringBuilder IOParam, ref short IOParamBufSize, byte[] IOParamRaw, ref short IOParamRawBufSize, ref int Result);

        short WI_SendUIMsgResp(int ModHandle, short Selection, string Data);

        short WI_SetAbort(int ModHandle, bool AbortFlag);

        /// <summary>
        /// A delegate passed to this or any other callback setter must stay referenced in managed
        /// code for as long as the engine may call it, because the garbage collector does not see
        /// the native side's reference.
        /// </summary>
        short WI_SetConnectionStatusCallBack(ConnectionStatusCallback Func);

        short WI_SetDataInputMsgCallBack(DataInputMsgCallback Func);

        short WI_SetDictionaryValue(string Key, string Value);

        short WI_SetDPNotifyWithReasonCallBack(DatapointWithReasonCallback func);

        short WI_SetFaultCodeCallBack(FaultCodeCallback Func);

        short WI_SetFaultInfoCallBack(FaultInfoCallback Func);

        /// <summary>
        /// The Cookie returned here is the value WI_ClearFaultNotify takes.
        /// </summary>
        short WI_SetFaultNotify(int ModHandle, uint Vdsid, NotificationType NotifType, bool OneShot, out int Cookie);

        short WI_SetGaugeMsgCallBack(GaugeMsgCallback Func);

        short WI_SetGeneralMsgCallBack(GeneralMsgCallback Func);

        short WI_SetGenericDataInputMsgCallBack(GenericDataInputMsgCallback Func);

        short WI_SetGenericMsgCallBack(GenericMsgCallback Func);

        /// <summary>
        /// Both flags marshal as four-byte BOOL values, and count gives how many ids in ulVdsid are
        /// passed.
        /// </summary>
        short WI_SubscribeForDPNotifications(int lModHandle, uint[] ulVdsid, short count, NotificationType entType, [MarshalAs(UnmanagedType.Bool)] bool bOneShot, [MarshalAs(UnmanagedType.Bool)] bool bCurrentValueNotifyEnabled);

        /// <summary>
        /// Param is a pointer-sized value passed both ways by ref; the short Cookie returned here
        /// is the one WI_UnsubscribePowerNotifications takes.
        /// </summary>
        short WI_SubscribePowerNotifications(out short Cookie, PowerNotificationCallback Func, ref IntPtr Param);

        short WI_UnsubscribePowerNotifications(short Cookie);

        short WI_UnregisterModule(int ModHandle);
    }
}
