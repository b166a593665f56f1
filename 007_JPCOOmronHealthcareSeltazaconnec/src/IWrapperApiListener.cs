using Android.Runtime;

namespace JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper
{
	// Metadata.xml XPath interface reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/interface[@name='WrapperApiListener']"
	[Register ("jp/co/omron/healthcare/seltaza_connect/wrapper/WrapperApiListener", "", "JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.IWrapperApiListenerInvoker")]
	public partial interface IWrapperApiListener : IJavaObject {

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/interface[@name='WrapperApiListener']/method[@name='inputText' and count(parameter)=0]"
		[Register ("inputText", "()V", "GetInputTextHandler:JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.IWrapperApiListenerInvoker, JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper")]
		void InputText ();

		// Metadata.xml XPath method reference: path="/api/package[@name='jp.co.omron.healthcare.seltaza_connect.wrapper']/interface[@name='WrapperApiListener']/method[@name='noInputText' and count(parameter)=0]"
		[Register ("noInputText", "()V", "GetNoInputTextHandler:JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper.IWrapperApiListenerInvoker, JP.CO.Omron.Healthcare.Seltaza_connect.Wrapper")]
		void NoInputText ();
	}
}
