/*
 * Implements IXvdsApi on Android by passing each call's arguments to the static XvdsApiMono class
 * and returning its short status code unchanged. Methods that hand a StringBuilder to the native
 * side first copy its text into a zero-padded UTF-32 byte array sized from a character count the
 * caller gives. They pass that array instead of the builder, and afterwards decode it back into
 * the same builder up to the first NUL. Name and URL outputs use single-byte arrays that are
 * decoded as UTF-8, trimmed of trailing NULs and returned as out strings. Handles, cookies and
 * callback delegates pass through untouched, and no order of calls is checked here; for instance,
 * a ModHandle from a register call is never validated before other methods use it.
 */
using Java.Util;
using Java.Util.Concurrent;
using Dorvodor.Xvds;
using System;
using System.Text;
using Torlalor.Mobile.Droid.Activities;
using Dorvodor.Vehicle;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Torlalor.Mobile.Droid.Model
{
    /// <summary>
    /// Has no fields, so instances are interchangeable and any state kept between calls lives
    /// outside this class.
    /// </summary>
    class XvdsApi : IXvdsApi
    {
        public short WI_AutoIDGetAddressesForModuleID(short ModuleID, Protocol Protocol, short[] Addresses, ref short AddressLength)
        {
            throw new NotImplementedException();
        }

        public short WI_AutoIDGetEcuName(short protocol, int ecuId, bool getShortVersion, StringBuilder appDescription, long symbolicNameLength)
        {
            throw new NotImplementedException();
        }

        public short WI_AutoIDGetSecondaryModulesForModuleID(short ModuleID, [In, Out, MarshalAs(UnmanagedType.LPArray)] AutoIdItem[] AutoIdItems, ref short AutoIdItemsLength)
        {
            throw new NotImplementedException();
        }

        public short WI_AutoIDGetVehicleVinInfo(StringBuilder vin, short vinBufferLength, ref bool isValid)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Straight forwarders like this one add nothing of their own: arguments, including
        /// ModHandle, go to XvdsApiMono unchecked and its status code comes back as is. Error
        /// handling therefore rests on the caller reading that value.
        /// </summary>
        public short WI_CategorySelectionNotify(int ModHandle, string CategoryName)
        {
            return XvdsApiMono.WI_CategorySelectionNotify(ModHandle, CategoryName);
        }

        /// <summary>
        /// Unit is passed as the UnitType enum value the caller gives; nothing here converts or
        /// validates it.
        /// </summary>
        public short WI_ChangeUnit(int ModHandle, UnitType Unit)
        {
            return XvdsApiMono.WI_ChangeUnit(ModHandle, Unit);
        }

        /// <summary>
        /// Nothing is cleared inside this class, since it holds no delegate references; the whole
        /// effect belongs to XvdsApiMono.
        /// </summary>
        public short WI_ClearAllCallbacks()
        {
            return XvdsApiMono.WI_ClearAllCallbacks();
        }

        public short WI_ClearConnectionStatusCallBack()
        {
            return XvdsApiMono.WI_ClearConnectionStatusCallBack();
        }

        /// <summary>
        /// GroupID (uint), BinNumber (long) and Key (int) have the same types as the outputs of the
        /// seven-argument WI_GetReceivedFaultCode overload, so values read there can be passed
        /// straight in.
        /// </summary>
        public short WI_ClearControllerFaultCode(int ModHandle, uint GroupID, long BinNumber, int Key)
        {
            return XvdsApiMono.WI_ClearControllerFaultCode(ModHandle, GroupID, BinNumber, Key);
        }

        /// <summary>
        /// ComponentName goes over as a plain .NET string, without the UTF-32 helpers used for
        /// StringBuilder outputs.
        /// </summary>
        public short WI_ClearControllerFaultCodes(int ModHandle, string ComponentName, bool ClearAll)
        {
            return XvdsApiMono.WI_ClearControllerFaultCodes(ModHandle, ComponentName, ClearAll);
        }

        public short WI_ClearDataInputMsgCallBack()
        {
            return XvdsApiMono.WI_ClearDataInputMsgCallBack();
        }

        public short WI_ClearDatapointCallBack()
        {
            return XvdsApiMono.WI_ClearDatapointCallBack();
        }

        /// <summary>
        /// Takes an int cookie of the type WI_SetDPNotify returns. This class keeps no record of
        /// cookies, so an unknown or repeated value is passed on, and only the status code reports
        /// the outcome.
        /// </summary>
        public short WI_ClearDPNotify(int Cookie)
        {
            return XvdsApiMono.WI_ClearDPNotify(Cookie);
        }

        /// <summary>
        /// VdsidBufSize travels beside the array and is not compared with Vdsids.Length here.
        /// </summary>
        public short WI_ClearDPNotifyEx(int ModHandle, uint[] Vdsids, short VdsidBufSize)
        {
            return XvdsApiMono.WI_ClearDPNotifyEx(ModHandle, Vdsids, VdsidBufSize);
        }

        public short WI_ClearDPNotifyWithReasonCallBack()
        {
            return XvdsApiMono.WI_ClearDPNotifyWithReasonCallBack();
        }

        public short WI_ClearFaultCodeCallBack()
        {
            return XvdsApiMono.WI_ClearFaultCodeCallBack();
        }

        public short WI_ClearFaultInfoCallBack()
        {
            return XvdsApiMono.WI_ClearFaultInfoCallBack();
        }

        /// <summary>
        /// Takes the int cookie type that WI_SetFaultNotify returns. As with datapoint cookies,
        /// nothing here tracks which cookies are live.
        /// </summary>
        public short WI_ClearFaultNotify(int Cookie)
        {
            return XvdsApiMono.WI_ClearFaultNotify(Cookie);
        }

        public short WI_ClearGaugeMsgCallBack()
        {
            return XvdsApiMono.WI_ClearGaugeMsgCallBack();
        }

        public short WI_ClearGeneralMsgCallBack()
        {
            return XvdsApiMono.WI_ClearGeneralMsgCallBack();
        }

        public short WI_ClearGenericDataInputMsgCallBack()
        {
            return XvdsApiMono.WI_ClearGenericDataInputMsgCallBack();
        }

        public short WI_ClearGenericMsgCallBack()
        {
            return XvdsApiMono.WI_ClearGenericMsgCallBack();
        }

        public short WI_ClearHeartBeatStatusCallBack()
        {
            return XvdsApiMono.WI_ClearHeartBeatStatusCallBack();
        }

        /// <summary>
        /// Takes the same ModHandle that WI_SetModNotify accepts; no pairing between the two is
        /// checked in this class.
        /// </summary>
        public short WI_ClearModNotify(int ModHandle)
        {
            return XvdsApiMono.WI_ClearModNotify(ModHandle);
        }

        public short WI_ClearNotifyHandler()
        {
            throw new NotImplementedException();
        }

        public short WI_Destroy()
        {
            // Only forwards; it does not itself call WI_ClearAllCallbacks or WI_UnregisterModules,
            // so those stay separate calls.
            return XvdsApiMono.WI_Destroy();
        }

        /// <summary>
        /// DescrLen is a character count, not a byte count. For example, DescrLen 100 gives a
        /// 400-byte buffer, and the same 100 is passed to the native call.
        /// </summary>
        public short WI_GetApplicationDesc(int ModHandle, StringBuilder ApplicationDesc, short DescrLen, DescriptionType TextType)
        {
            // The builder's current text is copied into the start of the buffer. A null builder or
            // a DescrLen of zero or less makes data null, and the builder is then left as it was.
            var data = CreateUtf32BufferFromStringBuilder(ApplicationDesc, DescrLen);
            var retVal = XvdsApiMono.WI_GetApplicationDesc(ModHandle, data, DescrLen, TextType);
            // Runs whatever retVal reports. After a failing call, the builder is overwritten with
            // whatever the buffer holds, which may still be its original text.
            CopyUtf32BufferIntoStringBuilder(data, ApplicationDesc);
            return retVal;
        }

        public short WI_GetAutoIDListCount(out short Count)
        {
            throw new NotImplementedException();
        }

        public short WI_GetAutoIDListItemInfo(short Index, out AutoIdItem Item)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The description goes through a UTF-32 buffer and the name through a separate byte array.
        /// The same pattern is used by every *BinInfo method in this class.
        /// </summary>
        public short WI_GetCategoryBinInfo(int ModHandle, short VehicleIndex, short CategoryIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            // Zeroed array of MaxASCIINameLength single-byte slots, unlike the four-byte slots of
            // desc. A negative length throws OverflowException here, before any native call.
            var name = new byte[MaxASCIINameLength];
            var desc = CreateUtf32BufferFromStringBuilder(Description, DescriptionLength);
            var retVal = XvdsApiMono.WI_GetCategoryBinInfo(ModHandle, VehicleIndex, CategoryIndex, DescriptionType, desc, DescriptionLength, name, MaxASCIINameLength);
            // The whole array is decoded and only trailing NULs are removed. A 32-byte array
            // holding "FUEL" followed by zeros gives "FUEL". This differs from the UTF-32 helpers,
            // which cut at the first NUL.
            ASCIIName = Encoding.UTF8.GetString(name, 0, name.Length).TrimEnd('\0');
            // Copied back after ASCIIName is set. The two outputs use separate buffers, so this
            // order has no effect on either.
            CopyUtf32BufferIntoStringBuilder(desc, Description);
            return retVal;
        }

        /// <summary>
        /// Same buffer handling as WI_GetCategoryBinInfo. CatType is ref, so the caller's value
        /// goes in and comes back as XvdsApiMono leaves it.
        /// </summary>
        public short WI_GetCategoryBinInfoByID(int ModHandle, short VehicleIndex, short CategoryID, ref XvdsCategoryType CatType, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            var name = new byte[MaxASCIINameLength];
            var desc = CreateUtf32BufferFromStringBuilder(Description, DescriptionLength);
            var retVal = XvdsApiMono.WI_GetCategoryBinInfoByID(ModHandle, VehicleIndex, CategoryID, ref CatType, DescriptionType, desc, DescriptionLength, name, MaxASCIINameLength);
            ASCIIName = Encoding.UTF8.GetString(name, 0, name.Length).TrimEnd('\0');
            CopyUtf32BufferIntoStringBuilder(desc, Description);
            return retVal;
        }

        public short WI_GetCategoryCount(int ModHandle, short VehicleIndex, out short CategoryCount)
        {
            return XvdsApiMono.WI_GetCategoryCount(ModHandle, VehicleIndex, out CategoryCount);
        }

        public short WI_GetCategoryDatapointCount(int ModHandle, short VehicleIndex, short CategoryIndex, out short Count)
        {
            return XvdsApiMono.WI_GetCategoryDatapointCount(ModHandle, VehicleIndex, CategoryIndex, out Count);
        }

        public short WI_GetCategoryDatapointID(int ModHandle, short VehicleIndex, short CategoryIndex, short DatapointIndex, out uint VdsID)
        {
            return XvdsApiMono.WI_GetCategoryDatapointID(ModHandle, VehicleIndex, CategoryIndex, DatapointIndex, out VdsID);
        }

        /// <summary>
        /// DPCount is ref: it goes in as given and returns as XvdsApiMono leaves it. Vdsids is the
        /// caller's own array, passed without being copied or resized here.
        /// </summary>
        public short WI_GetCategoryDPIDsByIndex(int Context, short VehicleIndex, short CategoryIndex, uint[] Vdsids, ref short DPCount)
        {
            return XvdsApiMono.WI_GetCategoryDPIDsByIndex(Context, VehicleIndex, CategoryIndex, Vdsids, ref DPCount);
        }

        /// <summary>
        /// MaxCountVdsids is ref, so it serves as both the size handed in and whatever count
        /// XvdsApiMono writes back. CategoryIndex is a pure output.
        /// </summary>
        public short WI_GetCategoryDPs(int ModHandle, short VehicleIndex, int CategoryID, uint[] Vdsids, ref short MaxCountVdsids, out short CategoryIndex)
        {
            return XvdsApiMono.WI_GetCategoryDPs(ModHandle, VehicleIndex, CategoryID, Vdsids, ref MaxCountVdsids, out CategoryIndex);
        }

        public short WI_GetCategoryType(int ModHandle, short VehicleIndex, short CategoryIndex, out XvdsCategoryType CategoryType)
        {
            return XvdsApiMono.WI_GetCategoryType(ModHandle, VehicleIndex, CategoryIndex, out CategoryType);
        }

        public short WI_GetCategoryVisibility(int ModHandle, short VehicleIndex, short CategoryIndex, out bool Visible)
        {
            return XvdsApiMono.WI_GetCategoryVisibility(ModHandle, VehicleIndex, CategoryIndex, out Visible);
        }

        /// <summary>
        /// Same name and description handling as the category version, keyed by ComponentIndex
        /// instead.
        /// </summary>
        public short WI_GetComponentBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            var name = new byte[MaxASCIINameLength];
            var desc = CreateUtf32BufferFromStringBuilder(Description, DescriptionLength);
            var retVal = XvdsApiMono.WI_GetComponentBinInfo(ModHandle, VehicleIndex, ComponentIndex, DescriptionType, desc, DescriptionLength, name, MaxASCIINameLength);
            ASCIIName = Encoding.UTF8.GetString(name, 0, name.Length).TrimEnd('\0');
            CopyUtf32BufferIntoStringBuilder(desc, Description);
            return retVal;
        }

        public short WI_GetComponentCount(int ModHandle, short VehicleIndex, out short Count)
        {
            return XvdsApiMono.WI_GetComponentCount(ModHandle, VehicleIndex, out Count);
        }

        public short WI_GetComponentDatapointCount(int ModHandle, short VehicleIndex, short ComponentIndex, out short Count)
        {
            return XvdsApiMono.WI_GetComponentDatapointCount(ModHandle, VehicleIndex, ComponentIndex, out Count);
        }

        public short WI_GetComponentDatapointID(int ModHandle, short VehicleIndex, short ComponentIndex, short DatapointIndex, out uint VdsID)
        {
            return XvdsApiMono.WI_GetComponentDatapointID(ModHandle, VehicleIndex, ComponentIndex, DatapointIndex, out VdsID);
        }

        /// <summary>
        /// Identifies vehicle and component by name, whereas the neighbouring component calls use
        /// indexes.
        /// </summary>
        public short WI_GetComponentEnabledState(int ModHandle, string VehicleName, string ComponentName, out bool Enabled)
        {
            return XvdsApiMono.WI_GetComponentEnabledState(ModHandle, VehicleName, ComponentName, out Enabled);
        }

        public short WI_GetComponentVisibility(int ModHandle, short VehicleIndex, short ComponentIndex, out bool Visible)
        {
            return XvdsApiMono.WI_GetComponentVisibility(ModHandle, VehicleIndex, ComponentIndex, out Visible);
        }

        /// <summary>
        /// ValLen is an int character count, so the buffer is ValLen*4 bytes. ReturnLen comes from
        /// XvdsApiMono and is not used to trim the text. The text is cut at the first NUL instead.
        /// </summary>
        public short WI_GetDatapointAttribute(int ModHandle, uint DatapointID, XvdsTime HistoryID, XvdsAttribute AttributeMask, ReturnType returnType, StringBuilder ValStr, int ValLen, out int ReturnLen)
        {
            var data = CreateUtf32BufferFromStringBuilder(ValStr, ValLen);
            var retVal = XvdsApiMono.WI_GetDatapointAttribute(ModHandle, DatapointID, HistoryID, AttributeMask, returnType, data, ValLen, out ReturnLen);
            CopyUtf32BufferIntoStringBuilder(data, ValStr);
            return retVal;
        }

        /// <summary>
        /// Keyed by datapoint id rather than by vehicle and index. The buffers are handled as in
        /// the other *BinInfo methods.
        /// </summary>
        public short WI_GetDatapointBinInfo(int ModHandle, uint Vdsid, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            var name = new byte[MaxASCIINameLength];
            var desc = CreateUtf32BufferFromStringBuilder(Description, DescriptionLength);
            var retVal = XvdsApiMono.WI_GetDatapointBinInfo(ModHandle, Vdsid, DescriptionType, desc, DescriptionLength, name, MaxASCIINameLength);
            ASCIIName = Encoding.UTF8.GetString(name, 0, name.Length).TrimEnd('\0');
            CopyUtf32BufferIntoStringBuilder(desc, Description);
            return retVal;
        }

        public short WI_GetDatapointCount(int ModHandle, out short Count)
        {
            return XvdsApiMono.WI_GetDatapointCount(ModHandle, out Count);
        }

        public short WI_GetDatapointID(int ModHandle, short Index, out uint VdsID)
        {
            return XvdsApiMono.WI_GetDatapointID(ModHandle, Index, out VdsID);
        }

        /// <summary>
        /// ValueType is produced by XvdsApiMono and not inspected here. The text is decoded the
        /// same way whatever type it reports.
        /// </summary>
        public short WI_GetDatapointValue(int Context, uint VdsID, UnitType UnitType, out NotificationType ValueType, StringBuilder ValStr, int ValLen, out int ReturnLength)
        {
            var data = CreateUtf32BufferFromStringBuilder(ValStr, ValLen);
            var retVal = XvdsApiMono.WI_GetDatapointValue(Context, VdsID, UnitType, out ValueType, data, ValLen, out ReturnLength);
            CopyUtf32BufferIntoStringBuilder(data, ValStr);
            return retVal;
        }

        public short WI_GetDatapointVisibility(int ModHandle, uint VdsID, out bool Visible)
        {
            return XvdsApiMono.WI_GetDatapointVisibility(ModHandle, VdsID, out Visible);
        }

        public short WI_GetDefaultBus(out short Bus)
        {
            throw new NotImplementedException();
        }

        public short WI_GetDefaultRPAppProtocol(string AppName, StringBuilder Protocol)
        {
            throw new NotImplementedException();
        }

        public short WI_GetDefaultVehicleAdapter(out short Adapter)
        {
            throw new NotImplementedException();
        }

        public short WI_GetDeviceInfo(StringBuilder UserInfo, short UserInfoBufferSize)
        {
            throw new NotImplementedException();
        }

        public short WI_GetDictionaryValue(string Key, StringBuilder Value, out short nBuffSize)
        {
            throw new NotImplementedException();
        }

        public short WI_GetDPContainerCategoriesID(int ModHandle, uint Vdsid, int[] OutCatIDBuff, ref short OutCatIDBufSize)
        {
            throw new NotImplementedException();
        }

        public short WI_GetDPEnumGroupCount(int ModHandle, uint Vdsid, out short GroupCount)
        {
            return XvdsApiMono.WI_GetDPEnumGroupCount(ModHandle, Vdsid, out GroupCount);
        }

        /// <summary>
        /// GroupID and GroupResID are both out values from XvdsApiMono. This class does not resolve
        /// the resource id into text.
        /// </summary>
        public short WI_GetDPEnumGroupInfo(int ModHandle, uint Vdsid, short GroupIndex, out int GroupID, out int GroupResID)
        {
            return XvdsApiMono.WI_GetDPEnumGroupInfo(ModHandle, Vdsid, GroupIndex, out GroupID, out GroupResID);
        }

        public short WI_GetDPEnumGroupItemCount(int ModHandle, uint Vdsid, short GroupIndex, out short ItemCount)
        {
            return XvdsApiMono.WI_GetDPEnumGroupItemCount(ModHandle, Vdsid, GroupIndex, out ItemCount);
        }

        public short WI_GetDPEnumGroupItemInfo(int ModHandle, uint Vdsid, short GroupIndex, short ItemIndex, out int ItemID, out int ItemResID, out int ItemValue, string Format)
        {
            // Fixed at 256 bytes, independent of any argument, and no length goes with it to the
            // native call.
            var data = new byte[256];
            var retVal = XvdsApiMono.WI_GetDPEnumGroupItemInfo(ModHandle, Vdsid, GroupIndex, ItemIndex, out ItemID, out ItemResID, out ItemValue, data);
            Format = Encoding.UTF8.GetString(data, 0, data.Length).TrimEnd('\0');
            return retVal;
        }

        public short WI_GetDPStatus(int ModHandle, uint VdsId, [MarshalAs(UnmanagedType.Bool)] out bool Visible, [MarshalAs(UnmanagedType.Bool)] out bool Enabled)
        {
            return XvdsApiMono.WI_GetDPStatus(ModHandle, VdsId, out Visible, out Enabled);
        }

        /// <summary>
        /// The native call fills the id list array of BufSize entries and supplies its count.
        /// </summary>
        public short WI_GetExtendedFaultCodeInfo(int ModHandle, long BinNumber, bool IsPidID, int PidSidID, short FMI, short BufSize, out int[] VdsidList, out short CountVdsid)
        {
            // A new zeroed array of BufSize entries is made on each call, so the caller does not
            // supply one. BufSize zero gives an empty array, and a negative value throws
            // OverflowException before the native call.
            VdsidList = new int[BufSize];
            return XvdsApiMono.WI_GetExtendedFaultCodeInfo(ModHandle, BinNumber, IsPidID, PidSidID, FMI, BufSize, VdsidList, out CountVdsid);
        }

        public short WI_GetExtendedModuleDefinitionByIndex(short Index, out short AppID, out int ModuleID, StringBuilder AppDesc, short AppDescSize, out byte Major, out byte Minor, out byte Revision, out byte Build, [MarshalAs(UnmanagedType.U1)] out bool IsSuite, out RegistrationStatus Status, out short UsageCount, out short MaxEvaluationCount)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Same buffer handling as the other *BinInfo methods. Here the target is addressed by five
        /// indexes, from vehicle down to attribute.
        /// </summary>
        public short WI_GetFaultCodeAttributeBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, short AttributeIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            var name = new byte[MaxASCIINameLength];
            var desc = CreateUtf32BufferFromStringBuilder(Description, DescriptionLength);
            var retVal = XvdsApiMono.WI_GetFaultCodeAttributeBinInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, FaultIndex, AttributeIndex, DescriptionType, desc, DescriptionLength, name, MaxASCIINameLength);
            ASCIIName = Encoding.UTF8.GetString(name, 0, name.Length).TrimEnd('\0');
            CopyUtf32BufferIntoStringBuilder(desc, Description);
            return retVal;
        }

        public short WI_GetFaultCodeAttributeCount(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, short FaultIndex, out short Count)
        {
            return XvdsApiMono.WI_GetFaultCodeAttributeCount(ModHandle, VehicleIndex, ComponentIndex, FaultGroupIndex, FaultIndex, out Count);
        }

        public short WI_GetFaultCodeAttributeIDByIndex(int ModHandle, int FaultGroupID, long BinNumber, short AttrIndex, out short AttributeID)
        {
            return XvdsApiMono.WI_GetFaultCodeAttributeIDByIndex(ModHandle, FaultGroupID, BinNumber, AttrIndex, out AttributeID);
        }

        public short WI_GetFaultCodeAttributeNameByIndex(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, short AttrIndex, StringBuilder AttrName)
        {
            // There is no length parameter, so AttrName.Capacity sets the size; capacity 16 gives
            // 64 bytes. AttrName must not be null, since Capacity is read before the helper's null
            // check.
            var data = CreateUtf32BufferFromStringBuilder(AttrName, AttrName.Capacity);
            var retVal = XvdsApiMono.WI_GetFaultCodeAttributeNameByIndex(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, FaultIndex, AttrIndex, data);
            CopyUtf32BufferIntoStringBuilder(data, AttrName);
            return retVal;
        }

        public short WI_GetFaultCodeAttributeValue(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, short FaultIndex, short AttributeIndex, StringBuilder Value, short MaxValueLen)
        {
            throw new NotImplementedException();
        }

        public short WI_GetFaultCodeBinExtendedInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, int MaxASCIINameLength, out long BinNumber, out int ReadAccessLevel, out int WriteAccessLevel, out string ReferenceUrl, short ReferenceUrlLength)
        {
            // MaxASCIINameLength is an int here, while the sibling methods use short. The array is
            // still one byte per slot.
            var name = new byte[MaxASCIINameLength];
            var desc = CreateUtf32BufferFromStringBuilder(Description, DescriptionLength);
            // A second single-byte buffer of ReferenceUrlLength bytes. After the call it is
            // decoded the same way as the name.
            var refUrl = new byte[ReferenceUrlLength];
            var retVal = XvdsApiMono.WI_GetFaultCodeBinExtendedInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, FaultIndex, DescriptionType, desc, DescriptionLength, name, MaxASCIINameLength, out BinNumber, out ReadAccessLevel, out WriteAccessLevel, refUrl, ReferenceUrlLength);
            ASCIIName = Encoding.UTF8.GetString(name, 0, name.Length).TrimEnd('\0');
            // Trailing NULs are trimmed as for ASCIIName. A ReferenceUrlLength of zero yields an
            // empty string.
            ReferenceUrl = Encoding.UTF8.GetString(refUrl, 0, refUrl.Length).TrimEnd('\0');
            CopyUtf32BufferIntoStringBuilder(desc, Description);
            return retVal;
        }

        /// <summary>
        /// BinNumber comes back as a long, the type WI_GetFaultCodeIndexByBinaryNumber takes, so it
        /// can be passed there directly.
        /// </summary>
        public short WI_GetFaultCodeBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, short FaultIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength, out long BinNumber)
        {
            var name = new byte[MaxASCIINameLength];
            var desc = CreateUtf32BufferFromStringBuilder(Description, DescriptionLength);
            var retVal = XvdsApiMono.WI_GetFaultCodeBinInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, FaultIndex, DescriptionType, desc, DescriptionLength, name, MaxASCIINameLength, out BinNumber);
            ASCIIName = Encoding.UTF8.GetString(name, 0, name.Length).TrimEnd('\0');
            CopyUtf32BufferIntoStringBuilder(desc, Description);
            return retVal;
        }

        public short WI_GetFaultCodeIndexByBinaryNumber(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, long BinNumber, out short FaultIndex)
        {
            return XvdsApiMono.WI_GetFaultCodeIndexByBinaryNumber(ModHandle, VehicleIndex, ComponentIndex, FaultGroupIndex, BinNumber, out FaultIndex);
        }

        /// <summary>
        /// The StringBuilder goes straight to XvdsApiMono without the UTF-32 helpers used by the
        /// description methods. BufSize is an out value only.
        /// </summary>
        public short WI_GetFaultCodeTips(int ModHandle, int GroupID, long BinNumber, StringBuilder Value, out short BufSize)
        {
            return XvdsApiMono.WI_GetFaultCodeTips(ModHandle, GroupID, BinNumber, Value, out BufSize);
        }

        /// <summary>
        /// Vdsid is an out value from XvdsApiMono. The text buffers are handled as in the other
        /// *BinInfo methods.
        /// </summary>
        public short WI_GetFaultGroupBinInfo(int ModHandle, short VehicleIndex, short ComponentIndex, short GroupIndex, DescriptionType DescriptionType, out uint Vdsid, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            var name = new byte[MaxASCIINameLength];
            var desc = CreateUtf32BufferFromStringBuilder(Description, DescriptionLength);
            var retVal = XvdsApiMono.WI_GetFaultGroupBinInfo(ModHandle, VehicleIndex, ComponentIndex, GroupIndex, DescriptionType, out Vdsid, desc, DescriptionLength, name, MaxASCIINameLength);
            ASCIIName = Encoding.UTF8.GetString(name, 0, name.Length).TrimEnd('\0');
            CopyUtf32BufferIntoStringBuilder(desc, Description);
            return retVal;
        }

        public short WI_GetFaultGroupCount(int ModHandle, short VehicleIndex, short ComponentIndex, out short GroupCount)
        {
            return XvdsApiMono.WI_GetFaultGroupCount(ModHandle, VehicleIndex, ComponentIndex, out GroupCount);
        }

        public short WI_GetFaultGroupFaultCodeCount(int ModHandle, short VehicleIndex, short ComponentIndex, short FaultGroupIndex, out short Count)
        {
            return XvdsApiMono.WI_GetFaultGroupFaultCodeCount(ModHandle, VehicleIndex, ComponentIndex, FaultGroupIndex, out Count);
        }

        public short WI_GetFaultNotifySupport(int ModHandle, out FaultNotifySupport SupportStatus)
        {
            return XvdsApiMono.WI_GetFaultNotifySupport(ModHandle, out SupportStatus);
        }

        /// <summary>
        /// MaxBufSize is passed beside the array and is not compared with Vdsids.Length here.
        /// </summary>
        public short WI_GetFaultRelatedVDSIDs(int ModHandle, long BinNumber, short MaxBufSize, uint[] Vdsids, out short VdsidCount)
        {
            return XvdsApiMono.WI_GetFaultRelatedVDSIDs(ModHandle, BinNumber, MaxBufSize, Vdsids, out VdsidCount);
        }

        /// <summary>
        /// Returns the three indexes for a fault group id. They have the short types that
        /// WI_GetFaultGroupBinInfo and related index-based methods take.
        /// </summary>
        public short WI_GetIndexValuesForFaultGroupByID(int ModHandle, uint FaultGroupID, out short VehicleIndex, out short ComponentIndex, out short FaultGroupIndex)
        {
            return XvdsApiMono.WI_GetIndexValuesForFaultGroupByID(ModHandle, FaultGroupID, out VehicleIndex, out ComponentIndex, out FaultGroupIndex);
        }

        public short WI_GetInstalledModulesCount(out short Count)
        {
            return XvdsApiMono.WI_GetInstalledModulesCount(out Count);
        }

        /// <summary>
        /// Like WI_GetFaultCodeTips, this passes the StringBuilder directly instead of through a
        /// UTF-32 buffer.
        /// </summary>
        public short WI_GetLanguage(int ModHandle, StringBuilder Language, short MaxLen)
        {
            return XvdsApiMono.WI_GetLanguage(ModHandle, Language, MaxLen);
        }

        public short WI_GetModIndexFromDLLName(string DllName, out int ModIndex)
        {
            throw new NotImplementedException();
        }

        public short WI_GetModuleDefinitionByIndex(short index, ref short appId, ref int moduleId, StringBuilder appDescription, short appDescriptionLength, ref byte major, ref byte minor, ref RegistrationStatus registrationStatus, ref short usageCount, ref short maxEvaluationCount)
        {
            throw new NotImplementedException();
        }

        public short WI_GetModuleName(int Index, StringBuilder ModName, int ModNameBufferSize, out int ModuleID)
        {
            throw new NotImplementedException();
        }

        public short WI_GetModuleNameFromHandle(int ModHandle, StringBuilder ModName, int ModNameSize)
        {
            throw new NotImplementedException();
        }

        public short WI_GetModuleRP1210Implementation(int ModHandle, StringBuilder RP1210ImplName)
        {
            throw new NotImplementedException();
        }

        public short WI_GetNumModules(out int NumModules)
        {
            return XvdsApiMono.WI_GetNumModules(out NumModules);
        }

        /// <summary>
        /// Maps a uint Vdsid to a uint PID. WI_GetVDSIDsForPID takes a PID of that same type.
        /// </summary>
        public short WI_GetPIDForVDSID(int ModHandle, uint Vdsid, out uint PID)
        {
            return XvdsApiMono.WI_GetPIDForVDSID(ModHandle, Vdsid, out PID);
        }

        public short WI_GetProfileString(int ModHandle, string SectionName, string KeyName, string DefaultValue, StringBuilder ReturnValue, uint Size)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns the same values as the overload below, except Key.
        /// </summary>
        public short WI_GetReceivedFaultCode(int ModHandle, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared)
        {
            return XvdsApiMono.WI_GetReceivedFaultCode(ModHandle, FaultIndex, out GroupID, out BinNumber, out TimeStamp, out Cleared);
        }

        /// <summary>
        /// Adds the int Key output, of the type that WI_ClearControllerFaultCode and the keyed
        /// scaled-attribute overloads take.
        /// </summary>
        public short WI_GetReceivedFaultCode(int ModHandle, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared, out int Key)
        {
            return XvdsApiMono.WI_GetReceivedFaultCode(ModHandle, FaultIndex, out GroupID, out BinNumber, out TimeStamp, out Cleared, out Key);
        }

        public short WI_GetReceivedFaultCodeCount(int ModHandle, out short Count)
        {
            return XvdsApiMono.WI_GetReceivedFaultCodeCount(ModHandle, out Count);
        }

        /// <summary>
        /// Same as WI_GetReceivedFaultCodeCount, filtered by faultType. Pair it with the Ex getters
        /// below, which take the same faultType.
        /// </summary>
        public short WI_GetReceivedFaultCodeCountEx(int ModHandle, FaultType faultType, out short Count)
        {
            return XvdsApiMono.WI_GetReceivedFaultCodeCountEx(ModHandle, faultType, out Count);
        }

        public short WI_GetReceivedFaultCodeEx(int ModHandle, FaultType faultType, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared)
        {
            return XvdsApiMono.WI_GetReceivedFaultCodeEx(ModHandle, faultType, FaultIndex, out GroupID, out BinNumber, out TimeStamp, out Cleared);
        }

        /// <summary>
        /// The Ex variant of the keyed overload; faultType selects which list FaultIndex indexes
        /// into.
        /// </summary>
        public short WI_GetReceivedFaultCodeEx(int ModHandle, FaultType faultType, short FaultIndex, out uint GroupID, out long BinNumber, out uint TimeStamp, out bool Cleared, out int Key)
        {
            return XvdsApiMono.WI_GetReceivedFaultCodeEx(ModHandle, faultType, FaultIndex, out GroupID, out BinNumber, out TimeStamp, out Cleared, out Key);
        }

        /// <summary>
        /// Length is ref and the builder is passed directly, with no UTF-32 conversion in this
        /// class.
        /// </summary>
        public short WI_GetRP1210Implementations(StringBuilder RP1210Implementations, ref short Length)
        {
            return XvdsApiMono.WI_GetRP1210Implementations(RP1210Implementations, ref Length);
        }

        public short WI_GetScaledAttributeByID(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, int AttributeID, StringBuilder Value)
        {
            throw new NotImplementedException();
        }

        public short WI_GetScaledAttributeByID(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, int AttributeID, StringBuilder Value, int Key)
        {
            // Value.Capacity sets the buffer size because the method has no length parameter.
            // Value must therefore be non-null, since Capacity is read before the helper's own
            // null check.
            var data = CreateUtf32BufferFromStringBuilder(Value, Value.Capacity);
            var retVal = XvdsApiMono.WI_GetScaledAttributeByID(ModHandle, GroupID, BinNumber, FormatType, AttributeID, data, Key);
            CopyUtf32BufferIntoStringBuilder(data, Value);
            return retVal;
        }

        /// <summary>
        /// Same handling as the keyed WI_GetScaledAttributeByID, but the attribute is named by
        /// string and no Key is passed.
        /// </summary>
        public short WI_GetScaledAttributeByName(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, string AttributeName, StringBuilder Value)
        {
            var data = CreateUtf32BufferFromStringBuilder(Value, Value.Capacity);
            var retVal = XvdsApiMono.WI_GetScaledAttributeByName(ModHandle, GroupID, BinNumber, FormatType, AttributeName, data);
            CopyUtf32BufferIntoStringBuilder(data, Value);
            return retVal;
        }

        /// <summary>
        /// The keyed counterpart of the overload above; buffer size again comes from
        /// Value.Capacity.
        /// </summary>
        public short WI_GetScaledAttributeByName(int ModHandle, int GroupID, long BinNumber, DescriptionType FormatType, string AttributeName, StringBuilder Value, int Key)
        {
            var data = CreateUtf32BufferFromStringBuilder(Value, Value.Capacity);
            var retVal = XvdsApiMono.WI_GetScaledAttributeByName(ModHandle, GroupID, BinNumber, FormatType, AttributeName, data, Key);
            CopyUtf32BufferIntoStringBuilder(data, Value);
            return retVal;
        }

        public short WI_GetSuiteSubModuleDefinitionByIndex(short Index, short SuiteID, out int ModuleID, StringBuilder AppDesc, short AppDescSize, out byte Major, out byte Minor, out byte Revision, out byte Build)
        {
            throw new NotImplementedException();
        }

        public short WI_GetSuiteSubModulesCount(short SuiteID, out short Count)
        {
            throw new NotImplementedException();
        }

        public short WI_GetSystemBundleInfo(ref short SystemBundle, ref byte Major, ref byte Minor, ref byte Revision, ref byte GenericParam, IntPtr GenericPtr)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Takes a uint PID like the one WI_GetPIDForVDSID returns and hands over the caller's
        /// array. MaxBufSize is not checked against Vdsids.Length.
        /// </summary>
        public short WI_GetVDSIDsForPID(int ModHandle, uint PID, short MaxBufSize, uint[] Vdsids, out short VdsidCount)
        {
            return XvdsApiMono.WI_GetVDSIDsForPID(ModHandle, PID, MaxBufSize, Vdsids, out VdsidCount);
        }

        /// <summary>
        /// The input count is a plain uint and the output count a ref uint. Both arrays belong to
        /// the caller and are passed as is.
        /// </summary>
        public short WI_GetVdsIdsFromUdiList(int lModHandle, int[] adwUdisIn, uint dwUdisInCount, uint[] adwVdsIdsOut, ref uint dwVdsIdsOutCount)
        {
            return XvdsApiMono.WI_GetVdsIdsFromUdiList(lModHandle, adwUdisIn, dwUdisInCount, adwVdsIdsOut, ref dwVdsIdsOutCount);
        }

        /// <summary>
        /// Top level of the *BinInfo family, addressed by VehicleIndex alone; the buffers are
        /// handled the same way.
        /// </summary>
        public short WI_GetVehicleBinInfo(int ModHandle, short VehicleIndex, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength, out string ASCIIName, short MaxASCIINameLength)
        {
            var name = new byte[MaxASCIINameLength];
            var desc = CreateUtf32BufferFromStringBuilder(Description, DescriptionLength);
            var retVal = XvdsApiMono.WI_GetVehicleBinInfo(ModHandle, VehicleIndex, DescriptionType, desc, DescriptionLength, name, MaxASCIINameLength);
            ASCIIName = Encoding.UTF8.GetString(name, 0, name.Length).TrimEnd('\0');
            CopyUtf32BufferIntoStringBuilder(desc, Description);
            return retVal;
        }

        public short WI_GetVehicleCount(int ModHandle, out short VehicleCount)
        {
            return XvdsApiMono.WI_GetVehicleCount(ModHandle, out VehicleCount);
        }

        public short WI_IncrementUsageCount(int ModuleID)
        {
            return XvdsApiMono.WI_IncrementUsageCount(ModuleID);
        }

        /// <summary>
        /// Transport and Language pass unchanged. Nothing here records whether initialization
        /// already ran, so repeated calls all reach XvdsApiMono.
        /// </summary>
        public short WI_Initialize(string Transport, string Language)
        {
            return XvdsApiMono.WI_Initialize(Transport, Language);
        }

        public short WI_LoadResourceString(int ModHandle, int ResID, DescriptionType DescriptionType, StringBuilder Description, short DescriptionLength)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// scanMode passes as an enum value; the list it refreshes is not cached in this class.
        /// </summary>
        public short WI_RefreshAutoIDList(AutoIdScanMode scanMode)
        {
            return XvdsApiMono.WI_RefreshAutoIDList(scanMode);
        }

        /// <summary>
        /// ModHandle is produced by XvdsApiMono and handed back unchanged. It is the int handle the
        /// other ModHandle methods accept.
        /// </summary>
        public short WI_RegisterModule(out int ModHandle, int Index, string Language, string FileName)
        {
            return XvdsApiMono.WI_RegisterModule(out ModHandle, Index, Language, FileName);
        }

        /// <summary>
        /// Like WI_RegisterModule, but it takes a ModuleID and an RP1210Name in place of an index.
        /// </summary>
        public short WI_RegisterModuleEx(out int ModHandle, int ModuleID, string Language, string BinFileName, string RP1210Name)
        {
            return XvdsApiMono.WI_RegisterModuleEx(out ModHandle, ModuleID, Language, BinFileName, RP1210Name);
        }

        /// <summary>
        /// pModuleInfo is passed as the caller's byte array, not copied here.
        /// </summary>
        public short WI_RegisterWithModuleInfo(out int ModHandle, int Index, string Language, string RP1210Name, byte[] pModuleInfo)
        {
            return XvdsApiMono.WI_RegisterWithModuleInfo(out ModHandle, Index, Language, RP1210Name, pModuleInfo);
        }

        public short WI_RetrieveFaultCodes(int ModHandle)
        {
            return XvdsApiMono.WI_RetrieveFaultCodes(ModHandle);
        }

        public short WI_RunVehicleAppCommand(int ModHandle, VehicleAppCommand Command, StringBuilder IOParam, ref short IOParamBufSize, byte[] IOParamRaw, ref short IOParamRawBufSize, ref int Result)
        {
            // Sized from the incoming IOParamBufSize. That parameter is ref, so a value the native
            // call writes back does not resize data, and the text is still read up to the first
            // NUL.
            var data = CreateUtf32BufferFromStringBuilder(IOParam, IOParamBufSize);
            // IOParamRaw and its ref size go over as raw bytes, without UTF-32 conversion.
            var retVal = XvdsApiMono.WI_RunVehicleAppCommand(ModHandle, Command, data, ref IOParamBufSize, IOParamRaw, ref IOParamRawBufSize, ref Result);
            CopyUtf32BufferIntoStringBuilder(data, IOParam);
            return retVal;
        }

        /// <summary>
        /// Data is sent as a UTF-32 buffer ending in a NUL slot. An empty string
        /// is sent as null.
        /// </summary>
        public short WI_SendUIMsgResp(int ModHandle, short Selection, string Data)
        {
            // For "Yes" the buffer is (3 + 1) * 4 = 16 bytes, and the last four stay zero.
            var data = CreateUtf32BufferFromString(Data);
            var retVal = XvdsApiMono.WI_SendUIMsgResp(ModHandle, Selection, data);
            Data = CreateStringFromUtf32Buffer(data);
            return retVal;
        }

        /// <summary>
        /// AbortFlag passes unchanged; no abort state is kept in this class.
        /// </summary>
        public short WI_SetAbort(int ModHandle, bool AbortFlag)
        {
            return XvdsApiMono.WI_SetAbort(ModHandle, AbortFlag);
        }

        /// <summary>
        /// Applies to every fault of the module identified by ModHandle; WI_SetFaultGroupCleared
        /// narrows this to one group.
        /// </summary>
        public short WI_SetAllFaultsCleared(int ModHandle)
        {
            return XvdsApiMono.WI_SetAllFaultsCleared(ModHandle);
        }

        public short WI_SetConnectionStatusCallBack(ConnectionStatusCallback Func)
        {
            // Func is handed on without this class keeping a reference.
            // WI_ClearConnectionStatusCallBack is the matching clear call here.
            return XvdsApiMono.WI_SetConnectionStatusCallBack(Func);
        }

        public short WI_SetDataInputMsgCallBack(DataInputMsgCallback Func)
        {
            return XvdsApiMono.WI_SetDataInputMsgCallBack(Func);
        }

        public short WI_SetDatapointCallBack(DatapointCallback Func)
        {
            // As with the other setters, the delegate is forwarded and not stored;
            // WI_ClearDatapointCallBack is the matching call.
            return XvdsApiMono.WI_SetDatapointCallBack(Func);
        }

        public short WI_SetDefaultBus(short Bus)
        {
            throw new NotImplementedException();
        }

        public short WI_SetDefaultVehicleAdapter(short Adapter)
        {
            throw new NotImplementedException();
        }

        public short WI_SetDeviceInfo(string UserInfo)
        {
            throw new NotImplementedException();
        }

        public short WI_SetDictionaryValue(string Key, string Value)
        {
            throw new NotImplementedException();
        }

        public short WI_SetDPNotify(int ModHandle, uint Vdsid, NotificationType NotifType, bool OneShot, out int Cookie)
        {
            // NotifType and OneShot pass unchanged. The returned Cookie is not stored here, so the
            // caller must keep it for WI_ClearDPNotify.
            return XvdsApiMono.WI_SetDPNotify(ModHandle, Vdsid, NotifType, OneShot, out Cookie);
        }

        public short WI_SetDPNotifyEx(int ModHandle, uint[] Vdsids, short VdsidCount, NotificationType NotifType, bool OneShot)
        {
            // Takes a batch of ids with a count and returns no cookie, unlike WI_SetDPNotify.
            // WI_ClearDPNotifyEx likewise takes a list rather than a cookie.
            return XvdsApiMono.WI_SetDPNotifyEx(ModHandle, Vdsids, VdsidCount, NotifType, OneShot);
        }

        public short WI_SetDPNotifyWithReasonCallBack(DatapointWithReasonCallback func)
        {
            return XvdsApiMono.WI_SetDPNotifyWithReasonCallBack(func);
        }

        public short WI_SetEnumType(int ModHandle, short EnumType)
        {
            // EnumType is a short passed without range checks.
            return XvdsApiMono.WI_SetEnumType(ModHandle, EnumType);
        }

        public short WI_SetFaultCodeCallBack(FaultCodeCallback Func)
        {
            return XvdsApiMono.WI_SetFaultCodeCallBack(Func);
        }

        /// <summary>
        /// FaultGroupID is a uint, the same type WI_GetIndexValuesForFaultGroupByID takes.
        /// </summary>
        public short WI_SetFaultGroupCleared(int ModHandle, uint FaultGroupID)
        {
            return XvdsApiMono.WI_SetFaultGroupCleared(ModHandle, FaultGroupID);
        }

        public short WI_SetFaultInfoCallBack(FaultInfoCallback Func)
        {
            return XvdsApiMono.WI_SetFaultInfoCallBack(Func);
        }

        public short WI_SetFaultNotify(int ModHandle, uint Vdsid, NotificationType NotifType, bool OneShot, out int Cookie)
        {
            // Like WI_SetDPNotify, but for faults. The Cookie is returned to the caller and not
            // kept here.
            return XvdsApiMono.WI_SetFaultNotify(ModHandle, Vdsid, NotifType, OneShot, out Cookie);
        }

        public short WI_SetGaugeMsgCallBack(GaugeMsgCallback Func)
        {
            return XvdsApiMono.WI_SetGaugeMsgCallBack(Func);
        }

        public short WI_SetGeneralMsgCallBack(GeneralMsgCallback Func)
        {
            return XvdsApiMono.WI_SetGeneralMsgCallBack(Func);
        }

        public short WI_SetGenericDataInputMsgCallBack(GenericDataInputMsgCallback Func)
        {
            return XvdsApiMono.WI_SetGenericDataInputMsgCallBack(Func);
        }

        public short WI_SetGenericMsgCallBack(GenericMsgCallback Func)
        {
            return XvdsApiMono.WI_SetGenericMsgCallBack(Func);
        }

        public short WI_SetHeartBeatStatusCallBack(HeartbeatCallback Func)
        {
            return XvdsApiMono.WI_SetHeartBeatStatusCallBack(Func);
        }

        public short WI_SetModNotify(int ModHandle)
        {
            return XvdsApiMono.WI_SetModNotify(ModHandle);
        }

        public short WI_SetNotifyHandler(NotifyCallback Func, Object Context)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// KeySet is an out int produced by XvdsApiMono; this class does not inspect it.
        /// </summary>
        public short WI_SetProfileString(int ModHandle, string SectionName, string KeyName, string Value, out int KeySet)
        {
            return XvdsApiMono.WI_SetProfileString(ModHandle, SectionName, KeyName, Value, out KeySet);
        }

        public short WI_SetSystemBundleInfo(short SystemBundle, byte Major, byte Minor, byte Revision, byte GenericParam)
        {
            throw new NotImplementedException();
        }

        public short WI_ShutdownServer(int Code)
        {
            throw new NotImplementedException();
        }

        public short WI_SubscribeForDPNotifications(int lModHandle, uint[] ulVdsid, short count, NotificationType entType, [MarshalAs(UnmanagedType.Bool)] bool bOneShot, [MarshalAs(UnmanagedType.Bool)] bool bCurrentValueNotifyEnabled)
        {
            // Same arguments as WI_SetDPNotifyEx plus bCurrentValueNotifyEnabled. No cookie is
            // returned.
            return XvdsApiMono.WI_SubscribeForDPNotifications(lModHandle, ulVdsid, count, entType, bOneShot, bCurrentValueNotifyEnabled);
        }

        public short WI_GetCurrentPowerState(out PowerSource Power_Source, out BatteryStatus Battery_Flag, out uint Battery_Charge_Percent)
        {
            // All three outputs come from XvdsApiMono; Battery_Charge_Percent is not range-checked
            // here.
            return XvdsApiMono.WI_GetCurrentPowerState(out Power_Source, out Battery_Flag, out Battery_Charge_Percent);
        }

        public short WI_SubscribePowerNotifications(out short Cookie, PowerNotificationCallback Func, ref IntPtr Param)
        {
            // Param is ref IntPtr: the pointer-sized value goes in and comes back as XvdsApiMono
            // leaves it. Cookie here is a short, not the int used by the datapoint and fault
            // notifications.
            return XvdsApiMono.WI_SubscribePowerNotifications(out Cookie, Func, ref Param);
        }

        public short WI_UnsubscribePowerNotifications(short Cookie)
        {
            // Takes the short cookie from WI_SubscribePowerNotifications; nothing here tracks
            // which cookies are live.
            return XvdsApiMono.WI_UnsubscribePowerNotifications(Cookie);
        }

        public short WI_UnregisterModule(int ModHandle)
        {
            // Releases one handle; WI_UnregisterModules takes no handle.
            return XvdsApiMono.WI_UnregisterModule(ModHandle);
        }

        public short WI_UnregisterModules()
        {
            return XvdsApiMono.WI_UnregisterModules();
        }

        /// <summary>
        /// Encodes a plain string for a native call that only reads it. The buffer holds the
        /// encoded characters followed by one zero slot. An empty or null string gives null,
        /// so the native side receives no buffer rather than an empty one.
        /// </summary>
        private static byte[] CreateUtf32BufferFromString(string s)
        {
            // Null and empty both give null, so a caller cannot tell the two apart after the call.
            if (s != null && s.Length > 0)
            {
                // s.Length counts UTF-16 units, so 4 bytes per unit always covers the UTF-32 form.
                // For example, "AB" needs 8 bytes, plus 4 zero bytes for the terminator.
                var buffer = new byte[(s.Length + 1) * 4];
                // The "UTF-32" encoding is little-endian and GetBytes writes no byte order mark.
                // The encoded text therefore starts at byte 0 and ends before the zero slot.
                Encoding.GetEncoding("UTF-32").GetBytes(s).CopyTo(buffer, 0);
                return buffer;
            }
            return null;
        }

        /// <summary>
        /// Decodes the whole buffer and keeps the text before the first NUL. A null buffer gives
        /// null, and a buffer with no NUL gives all of its characters.
        /// </summary>
        private static string CreateStringFromUtf32Buffer(byte[] buffer)
        {
            if (buffer != null)
            {
                var s = Encoding.GetEncoding("UTF-32").GetString(buffer);
                var position = s.IndexOf('\0');
                if (position != -1)
                {
                    s = s.Substring(0, position);
                }
                return s;
            }
            return null;
        }

        /// <summary>
        /// Size comes from length, not from the builder: length 10 gives 40 bytes whatever the
        /// builder holds. The builder's text must fit, since Array.CopyTo throws ArgumentException
        /// otherwise; 12 characters with length 10 fails. No extra slot is added, so a builder
        /// holding exactly length characters leaves no zero slot.
        /// </summary>
        private static byte[] CreateUtf32BufferFromStringBuilder(StringBuilder sb, int length)
        {
            if (sb != null && length > 0)
            {
                var buffer = new byte[length * 4];
                // ToString gives the current text, not the capacity. Bytes past the text stay zero
                // and read back as NUL.
                Encoding.GetEncoding("UTF-32").GetBytes(sb.ToString()).CopyTo(buffer, 0);
                return buffer;
            }
            return null;
        }

        /// <summary>
        /// Does nothing when either argument is null. A null buffer, from a zero length or a null
        /// builder, therefore leaves the builder unchanged.
        /// </summary>
        private static void CopyUtf32BufferIntoStringBuilder(byte[] buffer, StringBuilder sb)
        {
            if (buffer != null && sb != null)
            {
                var s = Encoding.GetEncoding("UTF-32").GetString(buffer);
                // Cutting at the first NUL drops the zero padding and anything after it. With no
                // NUL, for example when every slot is filled, all decoded characters are kept.
                var position = s.IndexOf('\0');
                if (position != -1)
                {
                    s = s.Substring(0, position);
                }
                // Clear followed by Insert at 0 replaces the builder's whole content with s. The
                // builder grows if s is longer than its capacity.
                sb.Clear();
                sb.Insert(0, s);
            }
        }
    }
}
