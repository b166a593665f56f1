/*
 * Stand-in for the native XVDS diagnostic engine (libguiapi): an engine with no vehicle applications
 * installed. It starts and takes its callbacks (0 = OK), and answers every other call with its
 * "not available" code, XVDS_NOT_AVAILABLE (XvdsResult.ApplicationNotSupported). Arguments are not
 * read; out values are left as the caller set them.
 */
#define XVDS_OK 0
#define XVDS_NOT_AVAILABLE 11

short WI_SubscribePowerNotifications(int *cookie)
{
    /* Power notifications are not available. */
    return XVDS_NOT_AVAILABLE;
}

short WI_CategorySelectionNotify(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_ChangeUnit(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_ClearAllCallbacks(void)
{
    return XVDS_OK;
}

short WI_ClearConnectionStatusCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearControllerFaultCode(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_ClearControllerFaultCodes(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_ClearDPNotify(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_ClearDPNotifyEx(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_ClearDPNotifyWithReasonCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearDataInputMsgCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearDatapointCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearFaultCodeCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearFaultInfoCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearFaultNotify(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_ClearGaugeMsgCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearGeneralMsgCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearGenericDataInputMsgCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearGenericMsgCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearHeartBeatStatusCallBack(void)
{
    return XVDS_OK;
}

short WI_ClearModNotify(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_Destroy(void)
{
    return XVDS_OK;
}

short WI_GetApplicationDesc(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetCategoryBinInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetCategoryBinInfoByID(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetCategoryCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetCategoryDPIDsByIndex(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetCategoryDPs(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetCategoryDatapointCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetCategoryDatapointID(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetCategoryType(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetCategoryVisibility(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetComponentBinInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetComponentCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetComponentDatapointCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetComponentDatapointID(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetComponentEnabledState(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetComponentVisibility(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetCurrentPowerState(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDPContainerCategoriesID(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDPEnumGroupCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDPEnumGroupInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDPEnumGroupItemCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDPEnumGroupItemInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDPStatus(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDatapointAttribute(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDatapointBinInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDatapointCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDatapointID(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDatapointValue(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDatapointVisibility(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDeviceInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetDictionaryValue(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetExtendedFaultCodeInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetExtendedModuleDefinitionByIndex(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultCodeAttributeBinInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultCodeAttributeCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultCodeAttributeIDByIndex(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultCodeAttributeNameByIndex(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultCodeBinExtendedInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultCodeBinInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultCodeIndexByBinaryNumber(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultCodeTips(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultGroupBinInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultGroupCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultGroupFaultCodeCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultNotifySupport(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetFaultRelatedVDSIDs(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetIndexValuesForFaultGroupByID(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetLanguage(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetModuleDefinitionByIndex(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetModuleName(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetModuleNameFromHandle(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetModuleRP1210Implementation(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetNumModules(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetPIDForVDSID(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetProfileString(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetRP1210Implementations(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetReceivedFaultCode(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetReceivedFaultCodeCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetReceivedFaultCodeCountEx(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetReceivedFaultCodeEx(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetScaledAttributeByID(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetScaledAttributeByName(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetSuiteSubModuleDefinitionByIndex(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetSystemBundleInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetVDSIDsForPID(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetVdsIdsFromUdiList(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetVehicleBinInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_GetVehicleCount(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_Initialize(void)
{
    return XVDS_OK;
}

short WI_LoadResourceString(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_RefreshAutoIDList(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_RegisterModule(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_RegisterModuleEx(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_RegisterWithModuleInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_RetrieveFaultCodes(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_RunVehicleAppCommand(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SendUIMsgResp(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetAbort(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetAllFaultsCleared(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetConnectionStatusCallBack(void)
{
    return XVDS_OK;
}

short WI_SetDPNotify(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetDPNotifyEx(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetDPNotifyWithReasonCallBack(void)
{
    return XVDS_OK;
}

short WI_SetDataInputMsgCallBack(void)
{
    return XVDS_OK;
}

short WI_SetDatapointCallBack(void)
{
    return XVDS_OK;
}

short WI_SetDeviceInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetDictionaryValue(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetEnumType(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetFaultCodeCallBack(void)
{
    return XVDS_OK;
}

short WI_SetFaultGroupCleared(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetFaultInfoCallBack(void)
{
    return XVDS_OK;
}

short WI_SetFaultNotify(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetGaugeMsgCallBack(void)
{
    return XVDS_OK;
}

short WI_SetGeneralMsgCallBack(void)
{
    return XVDS_OK;
}

short WI_SetGenericDataInputMsgCallBack(void)
{
    return XVDS_OK;
}

short WI_SetGenericMsgCallBack(void)
{
    return XVDS_OK;
}

short WI_SetHeartBeatStatusCallBack(void)
{
    return XVDS_OK;
}

short WI_SetModNotify(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetProfileString(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SetSystemBundleInfo(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_ShutdownServer(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_SubscribeForDPNotifications(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_UnregisterModule(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_UnregisterModules(void)
{
    return XVDS_NOT_AVAILABLE;
}

short WI_UnsubscribePowerNotifications(void)
{
    return XVDS_OK;
}
