/*
 * Passes every IXvdsApi call straight to the matching static extern in XvdsApiWin, with no checks,
 * retries, logging or mapping of the returned status. out and ref arguments are handed through as
 * they are, so whatever the native call writes ends up in the caller's own variables.
 * StringBuilder and array arguments reach the engine as the caller's own objects. The class has no
 * fields, so instances are interchangeable, and code written against IXvdsApi never names the
 * static extern class.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Dorvodor.Xvds
{
    /// <summary>
    /// The Windows binding of <see cref="IXvdsApi"/>: passes each call to <see cref="XvdsApiWin"/>.
    /// </summary>
    internal class XvdsApi : IXvdsApi
    {
        public short WI_CategorySelectionNotify(int ModHandle, string CategoryName)
        {
            return XvdsApiWin.WI_CategorySelectionNotify(ModHandle, CategoryName);
        }

        public short WI_ChangeUnit(int ModHandle, UnitType Unit)
        {
            return XvdsApiWin.WI_ChangeUnit(ModHandle, Unit);
        }

        public short WI_ClearAllCallbacks()
        {
            return XvdsApiWin.WI_ClearAllCallbacks();
        }

        /// <summary>
        /// GroupID is a uint here, but WI_GetFaultCodeTips, WI_GetScaledAttributeByID and
        /// WI_GetFaultCodeAttributeIDByIndex take the group as an int. An unchecked conversion
        /// between the two keeps the bits, so a group of 3,000,000,000 shows up as -1,294,967,296
        /// on the int side.
        /// </summary>
        public short WI_ClearControllerFaultCode(int ModHandle, uint GroupID, long BinNumber, int Key)
        {
            return XvdsApiWin.WI_ClearControllerFaultCode(ModHandle, GroupID, BinNumber, Key);
        }

        public short WI_ClearControllerFaultCodes(int ModHandle, string ComponentName, bool ClearAll)
        {
            return XvdsApiWin.WI_ClearControllerFaultCodes(ModHandle, ComponentName, ClearAll);
        }

        /// <summary>
        /// The array's own length is not passed on, so VdsidBufSize is the only size the engine
        /// receives. As a short it limits one call to 32767 ids, so larger sets need several calls.
        /// </summary>
        public short WI_ClearDPNotifyEx(int ModHandle, uint[] Vdsids, short VdsidBufSize)
        {
            return XvdsApiWin.WI_ClearDPNotifyEx(ModHandle, Vdsids, VdsidBufSize);
        }

        public short WI_ClearFaultNotify(int Cookie)
        {
            return XvdsApiWin.WI_ClearFaultNotify(Cookie);
        }

        public short WI_Destroy()
        {
            return XvdsApiWin.WI_Destroy();
        }

        /// <summary>
        /// DescrLen is forwarded unchanged and is not derived from the builder, so the caller has
        /// to keep it within the builder's Capacity.
        /// </summary>
        public short WI_GetApplicationDesc(int ModHandle, StringBuilder ApplicationDesc, short DescrLen, DescriptionType TextType)
        {
            return XvdsApiWin.WI_GetApplicationDesc(ModHandle, ApplicationDesc, DescrLen, TextType);
        }

        /// <summary>
        /// The two outputs come back by different routes. Description is written into the caller's
        /// builder in place, while ASCIIName is a new string the marshaler creates after the call.
        /// </summary>
        public short WI_GetCategoryBinInfo(int ModHandle, short VehicleIndex, short CategoryIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            return XvdsApiWin.WI_GetCategoryBinInfo(ModHandle, VehicleIndex, CategoryIndex, DescriptionType, Description, DescriptionLength, out ASCIIName, MaxASCIINameLength);
        }

        /// <summary>
        /// CatType is ref, so C# requires it to be assigned before the call. The engine receives
        /// that value, and the caller then sees whatever the engine writes back.
        /// </summary>
        public short WI_GetCategoryBinInfoByID(int ModHandle, short VehicleIndex, short CategoryID, ref XvdsCategoryType CatType, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            return XvdsApiWin.WI_GetCategoryBinInfoByID(ModHandle, VehicleIndex, CategoryID, ref CatType, DescriptionType, Description, DescriptionLength, out ASCIIName, MaxASCIINameLength);
        }

        /// <summary>
        /// The status and the count come back separately, so check the returned short before using
        /// CategoryCount.
        /// </summary>
        public short WI_GetCategoryCount(int ModHandle, short VehicleIndex, out short CategoryCount)
        {
            return XvdsApiWin.WI_GetCategoryCount(ModHandle, VehicleIndex, out CategoryCount);
        }

        /// <summary>
        /// CategoryIndex is a position, not an ID. WI_GetCategoryDPs starts from an ID and reports
        /// the matching index through its out parameter, which is what links the two forms.
        /// </summary>
        public short WI_GetCategoryDatapointCount(int ModHandle, short VehicleIndex, short CategoryIndex, out short Count)
        {
            return XvdsApiWin.WI_GetCategoryDatapointCount(ModHandle, VehicleIndex, CategoryIndex, out Count);
        }

        /// <summary>
        /// The engine fills Vdsids in place, and DPCount goes in and comes back through the same
        /// variable, so the caller sets up both before the call.
        /// </summary>
        public short WI_GetCategoryDPIDsByIndex(int Context, short VehicleIndex, short CategoryIndex, uint[] Vdsids, ref short DPCount)
        {
            return XvdsApiWin.WI_GetCategoryDPIDsByIndex(Context, VehicleIndex, CategoryIndex, Vdsids, ref DPCount);
        }

        /// <summary>
        /// CategoryID is an int here but a short in WI_GetCategoryBinInfoByID. An ID of 40000
        /// therefore fits this call, while a cast to short would wrap it to -25536.
        /// </summary>
        public short WI_GetCategoryDPs(int ModHandle, short VehicleIndex, int CategoryID, uint[] Vdsids, ref short MaxCountVdsids, out short CategoryIndex)
        {
            return XvdsApiWin.WI_GetCategoryDPs(ModHandle, VehicleIndex, CategoryID, Vdsids, ref MaxCountVdsids, out CategoryIndex);
        }

        /// <summary>
        /// The engine writes CategoryType as a plain integer, so the result can hold a value that
        /// no member of XvdsCategoryType names.
        /// </summary>
        public short WI_GetCategoryType(int ModHandle, short VehicleIndex, short CategoryIndex, out XvdsCategoryType CategoryType)
        {
            return XvdsApiWin.WI_GetCategoryType(ModHandle, VehicleIndex, CategoryIndex, out CategoryType);
        }

        public short WI_GetCategoryVisibility(int ModHandle, short VehicleIndex, short CategoryIndex, out bool Visible)
        {
            return XvdsApiWin.WI_GetCategoryVisibility(ModHandle, VehicleIndex, CategoryIndex, out Visible);
        }

        public short WI_GetComponentCount(int ModHandle, short VehicleIndex, out short Count)
        {
            return XvdsApiWin.WI_GetComponentCount(ModHandle, VehicleIndex, out Count);
        }

        /// <summary>
        /// ValLen and ReturnLen are int, where the description calls use short lengths, so this
        /// call and WI_GetDatapointValue can carry sizes above 32767.
        /// </summary>
        public short WI_GetDatapointAttribute(int ModHandle, uint DatapointID, XvdsTime HistoryID, XvdsAttribute AttributeMask, ReturnType returnType, StringBuilder ValStr, int ValLen, out int ReturnLen)
        {
            return XvdsApiWin.WI_GetDatapointAttribute(ModHandle, DatapointID, HistoryID, AttributeMask, returnType, ValStr, ValLen, out ReturnLen);
        }

        public short WI_GetDatapointBinInfo(int ModHandle, uint Vdsid, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            return XvdsApiWin.WI_GetDatapointBinInfo(ModHandle, Vdsid, DescriptionType, Description, DescriptionLength, out ASCIIName, MaxASCIINameLength);
        }

        /// <summary>
        /// One call yields four results: the status as the return value, ValueType and ReturnLength
        /// through out parameters, and the value text in ValStr.
        /// </summary>
        public short WI_GetDatapointValue(int Context, uint VdsID, UnitType UnitType, out NotificationType ValueType, StringBuilder ValStr, int ValLen, out int ReturnLength)
        {
            return XvdsApiWin.WI_GetDatapointValue(Context, VdsID, UnitType, out ValueType, ValStr, ValLen, out ReturnLength);
        }

        /// <summary>
        /// nBuffSize is out, not ref, so nothing the caller puts in it reaches the engine. The only
        /// space offered is the buffer made from the builder.
        /// </summary>
        public short WI_GetDictionaryValue(string Key, StringBuilder Value, out short nBuffSize)
        {
            return XvdsApiWin.WI_GetDictionaryValue(Key, Value, out nBuffSize);
        }

        /// <summary>
        /// Category IDs come back as int, the same width as the CategoryID of WI_GetCategoryDPs and
        /// wider than the short ID of WI_GetCategoryBinInfoByID.
        /// </summary>
        public short WI_GetDPContainerCategoriesID(int ModHandle, uint Vdsid, int[] OutCatIDBuff, ref short OutCatIDBufSize)
        {
            return XvdsApiWin.WI_GetDPContainerCategoriesID(ModHandle, Vdsid, OutCatIDBuff, ref OutCatIDBufSize);
        }

        public short WI_GetDPEnumGroupCount(int ModHandle, uint Vdsid, out short GroupCount)
        {
            return XvdsApiWin.WI_GetDPEnumGroupCount(ModHandle, Vdsid, out GroupCount);
        }

        public short WI_GetDPEnumGroupItemCount(int ModHandle, uint Vdsid, short GroupIndex, out short ItemCount)
        {
            return XvdsApiWin.WI_GetDPEnumGroupItemCount(ModHandle, Vdsid, GroupIndex, out ItemCount);
        }

        /// <summary>
        /// Enum items are reached in three steps: the group count, then the item count for each
        /// group, then this call for each pair of group and item index. ItemResID is an int of the
        /// kind WI_LoadResourceString takes as ResID.
        /// </summary>
        public short WI_GetDPEnumGroupItemInfo(int ModHandle, uint Vdsid, short GroupIndex, short ItemIndex, out int ItemID, out int ItemResID, out int ItemValue, string Format)
        {
            return XvdsApiWin.WI_GetDPEnumGroupItemInfo(ModHandle, Vdsid, GroupIndex, ItemIndex, out ItemID, out ItemResID, out ItemValue, Format);
        }

        public short WI_GetDPStatus(int ModHandle, uint VdsId, [MarshalAs(UnmanagedType.Bool)] out bool Visible, [MarshalAs(UnmanagedType.Bool)] out bool Enabled)
        {
            return XvdsApiWin.WI_GetDPStatus(ModHandle, VdsId, out Visible, out Enabled);
        }

        /// <summary>
        /// Names one attribute through five short indices (vehicle, component, group, fault and
        /// attribute). The last is bounded by WI_GetFaultCodeAttributeCount.
        /// </summary>
        public short WI_GetFaultCodeAttributeBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, short AttributeIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            return XvdsApiWin.WI_GetFaultCodeAttributeBinInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, FaultIndex, AttributeIndex, DescriptionType, Description, DescriptionLength, out ASCIIName, MaxASCIINameLength);
        }

        public short WI_GetFaultCodeAttributeCount(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, short FaultIndex, out short Count)
        {
            return XvdsApiWin.WI_GetFaultCodeAttributeCount(ModHandle, VehicleIndex, ComponentIndex, FaultGroupIndex, FaultIndex, out Count);
        }

        /// <summary>
        /// Identifies the fault by group ID and a 64-bit BinNumber instead of by indices. The short
        /// AttributeID it writes widens implicitly to the int AttributeID of
        /// WI_GetScaledAttributeByID.
        /// </summary>
        public short WI_GetFaultCodeAttributeIDByIndex(int ModHandle, int FaultGroupID, long BinNumber, short AttrIndex, out short AttributeID)
        {
            return XvdsApiWin.WI_GetFaultCodeAttributeIDByIndex(ModHandle, FaultGroupID, BinNumber, AttrIndex, out AttributeID);
        }

        /// <summary>
        /// Besides the texts and the two access levels, it writes the fault's BinNumber. That is
        /// the key the ID-based calls, such as WI_GetFaultCodeTips and WI_ClearControllerFaultCode,
        /// take.
        /// </summary>
        public short WI_GetFaultCodeBinExtendedInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, int MaxASCIINameLength, out long BinNumber, out int ReadAccessLevel, out int WriteAccessLevel, out string ReferenceUrl, short ReferenceUrlLength)
        {
            return XvdsApiWin.WI_GetFaultCodeBinExtendedInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, FaultIndex, DescriptionType, Description, DescriptionLength, out ASCIIName, MaxASCIINameLength, out BinNumber, out ReadAccessLevel, out WriteAccessLevel, out ReferenceUrl, ReferenceUrlLength);
        }

        public short WI_GetFaultCodeIndexByBinaryNumber(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, long BinNumber, out short FaultIndex)
        {
            return XvdsApiWin.WI_GetFaultCodeIndexByBinaryNumber(ModHandle, VehicleIndex, ComponentIndex, FaultGroupIndex, BinNumber, out FaultIndex);
        }

        public short WI_GetFaultCodeTips(int ModHandle, int GroupID, long BinNumber, StringBuilder Value, out short BufSize)
        {
            return XvdsApiWin.WI_GetFaultCodeTips(ModHandle, GroupID, BinNumber, Value, out BufSize);
        }

        public short WI_GetFaultGroupBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, DescriptionType DescriptionType, out uint Vdsid, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            return XvdsApiWin.WI_GetFaultGroupBinInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, DescriptionType, out Vdsid, Description, DescriptionLength, out ASCIIName, MaxASCIINameLength);
        }

        public short WI_GetFaultGroupCount(int ModHandle, short VehicleIndex, short ComponentIndex, out short GroupCount)
        {
            return XvdsApiWin.WI_GetFaultGroupCount(ModHandle, VehicleIndex, ComponentIndex, out GroupCount);
        }

        /// <summary>
        /// MaxBufSize goes in by value and VdsidCount comes out separately, so unlike the ref
        /// counts above, the caller's capacity variable is never overwritten.
        /// </summary>
        public short WI_GetFaultRelatedVDSIDs(int ModHandle, long BinNumber, short MaxBufSize, uint[] Vdsids, out short VdsidCount)
        {
            return XvdsApiWin.WI_GetFaultRelatedVDSIDs(ModHandle, BinNumber, MaxBufSize, Vdsids, out VdsidCount);
        }

        /// <summary>
        /// Turns a group ID into the three indices the index-based fault calls take, so a group
        /// known only by its ID can be looked up through them.
        /// </summary>
        public short WI_GetIndexValuesForFaultGroupByID(int ModHandle, uint FaultGroupID, out short VehicleIndex, out short ComponentIndex, out short FaultGroupIndex)
        {
            return XvdsApiWin.WI_GetIndexValuesForFaultGroupByID(ModHandle, FaultGroupID, out VehicleIndex, out ComponentIndex, out FaultGroupIndex);
        }

        public short WI_GetReceivedFaultCodeCount(int ModHandle, out short Count)
        {
            return XvdsApiWin.WI_GetReceivedFaultCodeCount(ModHandle, out Count);
        }

        public short WI_GetScaledAttributeByID(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, int AttributeID, StringBuilder Value, int Key)
        {
            return XvdsApiWin.WI_GetScaledAttributeByID(ModHandle, GroupID, BinNumber, FormatType, AttributeID, Value, Key);
        }

        /// <summary>
        /// Maps int Udi values, the type IXvdsDatapoint exposes as Udi, to uint VDS ids. The input
        /// count goes in by value, while the output count is ref and comes back rewritten.
        /// </summary>
        public short WI_GetVdsIdsFromUdiList(int lModHandle, int[] adwUdisIn, uint dwUdisInCount, uint[] adwVdsIdsOut, ref uint dwVdsIdsOutCount)
        {
            return XvdsApiWin.WI_GetVdsIdsFromUdiList(lModHandle, adwUdisIn, dwUdisInCount, adwVdsIdsOut, ref dwVdsIdsOutCount);
        }

        public short WI_GetVehicleCount(int ModHandle, out short VehicleCount)
        {
            return XvdsApiWin.WI_GetVehicleCount(ModHandle, out VehicleCount);
        }

        public short WI_Initialize(string Transport, string Language)
        {
            return XvdsApiWin.WI_Initialize(Transport, Language);
        }

        public short WI_LoadResourceString(int ModHandle, int ResID, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength)
        {
            return XvdsApiWin.WI_LoadResourceString(ModHandle, ResID, DescriptionType, Description, DescriptionLength);
        }

        /// <summary>
        /// The int written to ModHandle is the handle the per-module calls take as their first
        /// argument and the one WI_UnregisterModule is given at the end.
        /// </summary>
        public short WI_RegisterModuleEx(out int ModHandle, int ModuleID, string Language, string BinFileName, string RP1210Name)
        {
            return XvdsApiWin.WI_RegisterModuleEx(out ModHandle, ModuleID, Language, BinFileName, RP1210Name);
        }

        public short WI_RegisterWithModuleInfo(out int ModHandle, int Index, string Language, string RP1210Name, byte[] pModuleInfo)
        {
            return XvdsApiWin.WI_RegisterWithModuleInfo(out ModHandle, Index, Language, RP1210Name, pModuleInfo);
        }

        /// <summary>
        /// Carries two in-out channels side by side: text in IOParam, sized by IOParamBufSize, and
        /// bytes in IOParamRaw, sized by IOParamRawBufSize. Both sizes and Result are ref, so each
        /// goes in with the caller's value and comes back with the engine's.
        /// </summary>
        public short WI_RunVehicleAppCommand(int ModHandle, VehicleAppCommand Command, StringBuilder IOParam, ref short IOParamBufSize, byte[] IOParamRaw, ref short IOParamRawBufSize, ref int Result)
        {
            return XvdsApiWin.WI_RunVehicleAppCommand(ModHandle, Command, IOParam, ref IOParamBufSize, IOParamRaw, ref IOParamRawBufSize, ref Result);
        }

        public short WI_SendUIMsgResp(int ModHandle, short Selection, string Data)
        {
            return XvdsApiWin.WI_SendUIMsgResp(ModHandle, Selection, Data);
        }

        public short WI_SetAbort(int ModHandle, bool AbortFlag)
        {
            return XvdsApiWin.WI_SetAbort(ModHandle, AbortFlag);
        }

        /// <summary>
        /// No reference to Func is kept here, so the caller must keep the delegate reachable while
        /// the engine may call it. The delegate properties of IXvdsCallbacks have exactly the
        /// parameter types these setters take.
        /// </summary>
        public short WI_SetConnectionStatusCallBack(ConnectionStatusCallback Func)
        {
            return XvdsApiWin.WI_SetConnectionStatusCallBack(Func);
        }

        public short WI_SetDataInputMsgCallBack(DataInputMsgCallback Func)
        {
            return XvdsApiWin.WI_SetDataInputMsgCallBack(Func);
        }

        public short WI_SetDictionaryValue(string Key, string Value)
        {
            return XvdsApiWin.WI_SetDictionaryValue(Key, Value);
        }

        public short WI_SetDPNotifyWithReasonCallBack(DatapointWithReasonCallback func)
        {
            return XvdsApiWin.WI_SetDPNotifyWithReasonCallBack(func);
        }

        public short WI_SetFaultCodeCallBack(FaultCodeCallback Func)
        {
            return XvdsApiWin.WI_SetFaultCodeCallBack(Func);
        }

        public short WI_SetFaultInfoCallBack(FaultInfoCallback Func)
        {
            return XvdsApiWin.WI_SetFaultInfoCallBack(Func);
        }

        /// <summary>
        /// The int written to Cookie is the only thing WI_ClearFaultNotify accepts, so it has to be
        /// kept in order to clear this notification later.
        /// </summary>
        public short WI_SetFaultNotify(int ModHandle, uint Vdsid, NotificationType NotifType, bool OneShot, out int Cookie)
        {
            return XvdsApiWin.WI_SetFaultNotify(ModHandle, Vdsid, NotifType, OneShot, out Cookie);
        }

        public short WI_SetGaugeMsgCallBack(GaugeMsgCallback Func)
        {
            return XvdsApiWin.WI_SetGaugeMsgCallBack(Func);
        }

        public short WI_SetGeneralMsgCallBack(GeneralMsgCallback Func)
        {
            return XvdsApiWin.WI_SetGeneralMsgCallBack(Func);
        }

        public short WI_SetGenericDataInputMsgCallBack(GenericDataInputMsgCallback Func)
        {
            return XvdsApiWin.WI_SetGenericDataInputMsgCallBack(Func);
        }

        public short WI_SetGenericMsgCallBack(GenericMsgCallback Func)
        {
            return XvdsApiWin.WI_SetGenericMsgCallBack(Func);
        }

        /// <summary>
        /// As with WI_ClearDPNotifyEx, count is the only size the engine sees, with the same cap of
        /// 32767 ids per call.
        /// </summary>
        public short WI_SubscribeForDPNotifications(int lModHandle, uint[] ulVdsid, short count, NotificationType entType, [MarshalAs(UnmanagedType.Bool)] bool bOneShot, [MarshalAs(UnmanagedType.Bool)] bool bCurrentValueNotifyEnabled)
        {
            return XvdsApiWin.WI_SubscribeForDPNotifications(lModHandle, ulVdsid, count, entType, bOneShot, bCurrentValueNotifyEnabled);
        }

        /// <summary>
        /// WI_UnsubscribePowerNotifications takes the short cookie written out here. Param is
        /// passed by reference, so the caller's IntPtr can come back changed. Func needs the same
        /// lifetime care as the callback setters.
        /// </summary>
        public short WI_SubscribePowerNotifications(out short Cookie, PowerNotificationCallback Func, ref IntPtr Param)
        {
            return XvdsApiWin.WI_SubscribePowerNotifications(out Cookie, Func, ref Param);
        }

        public short WI_UnsubscribePowerNotifications(short Cookie)
        {
            return XvdsApiWin.WI_UnsubscribePowerNotifications(Cookie);
        }

        public short WI_UnregisterModule(int ModHandle)
        {
            return XvdsApiWin.WI_UnregisterModule(ModHandle);
        }
    }
}
