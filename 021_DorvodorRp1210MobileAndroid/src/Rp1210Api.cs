/*
 * Binds one of several native libraries at run time and routes calls to it. The public methods
 * match the interface and forward to delegate fields. SetImplementation fills those fields: it
 * matches a library name case-insensitively, loads that library, points every delegate at that
 * library's P/Invoke externs, then passes it a data folder path. SetImplementation must succeed
 * before any other call, because until then every delegate is null.
 */
using System;
using System.Runtime.InteropServices;
using Java.Lang;
using String = System.String;

namespace Dorvodor.Rp1210.Mobile.Android
{
	/// <summary>
	/// Each interface call goes through a delegate field instead of calling an extern directly.
	/// This lets one instance switch libraries at run time without the callers changing.
	/// </summary>
	public class Rp1210Api : Dorvodor.Rp1210Api.IRp1210Api
	{
		#region RP1210 Wrapper Delegate Methods

		/// <summary>
		/// The delegate types copy the extern signatures parameter for parameter, so the matching
		/// extern of any library converts to them as a method group. A change to an extern's
		/// signature must be made to its delegate type and to the same extern in every library
		/// region.
		/// </summary>
		private delegate short ClientConnectDelegate( Int32 client, Int16 deviceId, String protocol, Int32 transmitBufferSize,
		    Int32 receiveBufferSize, Int16 isAppPacketizingIncomingMsgs );

		private delegate Int16 ClientDisconnectDelegate( Int16 clientId );

		/// <summary>
		/// No length goes with the description buffer. The caller must size it large enough for
		/// whatever the library writes.
		/// </summary>
		private delegate Int16 GetErrorMsgDelegate( Int16 errorCode, Byte[] description );

		private delegate Int16 GetHardwareStatusDelegate( Int16 clientId, Byte[] clientInfo, Int16 infoSize, Int16 blockOnRequest );

		private delegate Int16 IoctlDelegate( Int16 clientId, Int32 ioctlId, Byte[] input, Byte[] output );

		private delegate Int16 ReadDetailedVersionDelegate( Int16 clientId, Byte[] apiVersion, Byte[] dllVersion,
		    Byte[] firmwareVersion );

		/// <summary>
		/// Only ReadMessage and GetHardwareStatus pass a buffer size alongside their array.
		/// </summary>
		private delegate Int16 ReadMessageDelegate( Int16 clientId, Byte[] apiMessage, Int16 bufferSize, Int16 blockOnRead );

		/// <summary>
		/// Returns nothing, so the only result is what the library writes into the four arrays.
		/// </summary>
		private delegate void ReadVersionDelegate( Byte[] dllMajor, Byte[] dllMinor, Byte[] apiMajor, Byte[] apiMinor );

		private delegate Int16 SendCommandDelegate( Int16 commandNumber, Int16 clientId, Byte[] clientCommand, Int16 messageSize );

		private delegate Int16 SendMessageDelegate( Int16 clientId, Byte[] clientMessage, Int16 messageSize, Int16 notifyStatusOnTx, Int16 blockOnSend );

		/// <summary>
		/// Unlike the other delegate types, this name has no Delegate suffix. It is bound to a
		/// different export name for cmlnr32 than for the other libraries.
		/// </summary>
		private delegate void SetDataPath( String path );

		#endregion

		#region RP1210 Delegate Implementations

		/// <summary>
		/// Every field is null until a SetImplementation call reaches a matching branch. After
		/// that, each one points at an extern of the same library.
		/// </summary>
		private ClientConnectDelegate clientConnectDelegate;
		private ClientDisconnectDelegate clientDisconnectDelegate;
		private SendMessageDelegate sendMessageDelegate;
		private ReadMessageDelegate readMessageDelegate;
		private SendCommandDelegate sendCommandDelegate;
		private ReadVersionDelegate readVersionDelegate;
		private GetErrorMsgDelegate getErrorMsgDelegate;
		private GetHardwareStatusDelegate getHardwareStatusDelegate;
		private ReadDetailedVersionDelegate readDetailedVersionDelegate;
		private IoctlDelegate ioctlDelegate;
		private SetDataPath setDataPathDelegate;

		#endregion

		#region IRp1210 Implementation

		/// <summary>
		/// Binds nothing. SetImplementation must be called before any RP1210 method, or the
		/// delegate call throws NullReferenceException.
		/// </summary>
		public Rp1210Api()
		{
		}

		/// <summary>
		/// Holds the name exactly as passed to SetImplementation, keeping its original casing. It
		/// is null before the first call.
		/// </summary>
		public String Implementation { get; private set; }

		/// <summary>
		/// Forwards unchanged to the bound library and returns its short result as is. This class
		/// does not interpret the result as success or error.
		/// </summary>
		public short ClientConnect( int client, short deviceId, string protocol, int transmitBufferSize,
		                          int receiveBufferSize, short isAppPacketizingIncomingMsgs )
		{
			return clientConnectDelegate( client, deviceId, protocol, transmitBufferSize, receiveBufferSize,
			                              isAppPacketizingIncomingMsgs );
		}

		public short ClientDisconnect( short clientId )
		{
			return clientDisconnectDelegate( clientId );
		}

		/// <summary>
		/// messageSize is passed separately from the array. The library uses it rather than
		/// clientMessage.Length to decide how many bytes to send.
		/// </summary>
		public short SendMessage( short clientId, byte[] clientMessage, short messageSize, short notifyStatusOnTx,
		                        short blockOnSend )
		{
			return sendMessageDelegate( clientId, clientMessage, messageSize, notifyStatusOnTx, blockOnSend );
		}

		/// <summary>
		/// The return value comes straight from the library. Any data lands in buffer, which is
		/// pinned for the call so the library can write into it.
		/// </summary>
		public short ReadMessage( short clientId, byte[] buffer, short bufferSize, short blockOnRead )
		{
			return readMessageDelegate( clientId, buffer, bufferSize, blockOnRead );
		}

		public short SendCommand( short commandNumber, short clientId, byte[] clientCommand, short messageSize )
		{
			return sendCommandDelegate( commandNumber, clientId, clientCommand, messageSize );
		}

		/// <summary>
		/// The four arrays are filled in place. Because no sizes are passed, each must be allocated
		/// large enough beforehand.
		/// </summary>
		public void ReadVersion( byte[] dllMajor, byte[] dllMinor, byte[] apiMajor, byte[] apiMinor )
		{
			readVersionDelegate( dllMajor, dllMinor, apiMajor, apiMinor );
		}

		/// <summary>
		/// Fills description in place for errorCode and returns the library's status code.
		/// </summary>
		public short GetErrorMsg( short errorCode, byte[] description )
		{
			return getErrorMsgDelegate( errorCode, description );
		}

		public short GetHardwareStatus( short clientId, byte[] clientInfo, short infoSize, short blockOnRequest )
		{
			return getHardwareStatusDelegate( clientId, clientInfo, infoSize, blockOnRequest );
		}

		public short ReadDetailedVersion( short clientId, byte[] apiVersion, byte[] dllVersion, byte[] firmwareVersion )
		{
			return readDetailedVersionDelegate( clientId, apiVersion, dllVersion, firmwareVersion );
		}

		/// <summary>
		/// The ioctlId value is passed through without checks. Both input and output are passed as
		/// raw array pointers without lengths, so their required sizes depend on the ioctl and the
		/// library.
		/// </summary>
		public short Ioctl( short clientId, int ioctlId, byte[] input, byte[] output )
		{
			return ioctlDelegate( clientId, ioctlId, input, output );
		}

		/// <summary>
		/// Returns false for every input. No library is called and no state changes.
		/// </summary>
		public bool SetBluetoothAddress( string macAddress )
		{
			return false;
		}

		#endregion

		#region Setup Methods

		/// <summary>
		/// Picks a library by name, loads it, binds all eleven delegates to it, then sends it the
		/// data path. The order matters because setDataPathDelegate is only usable after the branch
		/// assigns it. Calling this again with another name rebinds every delegate to the new
		/// library.
		/// </summary>
		public void SetImplementation( String implementation )
		{
			// Both null and "" throw ArgumentNullException here, before anything is loaded or
			// bound.
			if ( string.IsNullOrEmpty( implementation ) )
			{
				throw new ArgumentNullException( nameof( implementation ) );
			}

			Implementation = implementation;            

			// OrdinalIgnoreCase compares the names character by character, ignoring case. For
			// example, "nblr32", "Nblr32" and "NBLR32" all match this branch, while "nblr32 " with
			// a trailing space matches none.
			if ( string.Compare( "NBLR32", implementation, StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				// Lower-casing makes the name passed to Java match the lowercase library names
				// used in the DllImport attributes. If the library cannot be loaded, this throws
				// before any delegate in the branch is reassigned.
				JavaSystem.LoadLibrary( implementation.ToLower() );

				// Assigning a static extern to a delegate does not look up the native symbol.
				// P/Invoke resolves the export on the first actual call, so a missing export only
				// shows up then, as EntryPointNotFoundException.
				clientConnectDelegate = nblr32_RP1210_ClientConnect;
				clientDisconnectDelegate = nblr32_RP1210_ClientDisconnect;
				sendMessageDelegate = nblr32_RP1210_SendMessage;
				readMessageDelegate = nblr32_RP1210_ReadMessage;
				sendCommandDelegate = nblr32_RP1210_SendCommand;
				readVersionDelegate = nblr32_RP1210_ReadVersion;
				getErrorMsgDelegate = nblr32_RP1210_GetErrorMsg;
				getHardwareStatusDelegate = nblr32_RP1210_GetHardwareStatus;
				readDetailedVersionDelegate = nblr32_RP1210_ReadDetailedVersion;
				ioctlDelegate = nblr32_RP1210_Ioctl;
				// This is bound last in the branch. The call at the end of the method depends on
				// it being set.
				setDataPathDelegate = nblr32_DorvodorSetDataPath;
			}
			else if ( string.Compare( "NULN2R32", implementation, StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				JavaSystem.LoadLibrary( implementation.ToLower() );

				clientConnectDelegate = nuln2r32_RP1210_ClientConnect;
				clientDisconnectDelegate = nuln2r32_RP1210_ClientDisconnect;
				sendMessageDelegate = nuln2r32_RP1210_SendMessage;
				readMessageDelegate = nuln2r32_RP1210_ReadMessage;
				sendCommandDelegate = nuln2r32_RP1210_SendCommand;
				readVersionDelegate = nuln2r32_RP1210_ReadVersion;
				getErrorMsgDelegate = nuln2r32_RP1210_GetErrorMsg;
				getHardwareStatusDelegate = nuln2r32_RP1210_GetHardwareStatus;
				readDetailedVersionDelegate = nuln2r32_RP1210_ReadDetailedVersion;
				ioctlDelegate = nuln2r32_RP1210_Ioctl;
				setDataPathDelegate = nuln2r32_DorvodorSetDataPath;
			}
			else if ( string.Compare( "CIL7R32", implementation, StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				JavaSystem.LoadLibrary( implementation.ToLower() );

				clientConnectDelegate = cil7r32_RP1210_ClientConnect;
				clientDisconnectDelegate = cil7r32_RP1210_ClientDisconnect;
				sendMessageDelegate = cil7r32_RP1210_SendMessage;
				readMessageDelegate = cil7r32_RP1210_ReadMessage;
				sendCommandDelegate = cil7r32_RP1210_SendCommand;
				readVersionDelegate = cil7r32_RP1210_ReadVersion;
				getErrorMsgDelegate = cil7r32_RP1210_GetErrorMsg;
				getHardwareStatusDelegate = cil7r32_RP1210_GetHardwareStatus;
				readDetailedVersionDelegate = cil7r32_RP1210_ReadDetailedVersion;
				ioctlDelegate = cil7r32_RP1210_Ioctl;
				setDataPathDelegate = cil7r32_DorvodorSetDataPath;
			}
			else if ( string.Compare( "CIMR32", implementation, StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				JavaSystem.LoadLibrary( implementation.ToLower() );

				clientConnectDelegate = cimr32_RP1210_ClientConnect;
				clientDisconnectDelegate = cimr32_RP1210_ClientDisconnect;
				sendMessageDelegate = cimr32_RP1210_SendMessage;
				readMessageDelegate = cimr32_RP1210_ReadMessage;
				sendCommandDelegate = cimr32_RP1210_SendCommand;
				readVersionDelegate = cimr32_RP1210_ReadVersion;
				getErrorMsgDelegate = cimr32_RP1210_GetErrorMsg;
				getHardwareStatusDelegate = cimr32_RP1210_GetHardwareStatus;
				readDetailedVersionDelegate = cimr32_RP1210_ReadDetailedVersion;
				ioctlDelegate = cimr32_RP1210_Ioctl;
				setDataPathDelegate = cimr32_DorvodorSetDataPath;
			}
			else if ( string.Compare( "CIM16R32", implementation, StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				JavaSystem.LoadLibrary( implementation.ToLower() );

				clientConnectDelegate = cim16r32_RP1210_ClientConnect;
				clientDisconnectDelegate = cim16r32_RP1210_ClientDisconnect;
				sendMessageDelegate = cim16r32_RP1210_SendMessage;
				readMessageDelegate = cim16r32_RP1210_ReadMessage;
				sendCommandDelegate = cim16r32_RP1210_SendCommand;
				readVersionDelegate = cim16r32_RP1210_ReadVersion;
				getErrorMsgDelegate = cim16r32_RP1210_GetErrorMsg;
				getHardwareStatusDelegate = cim16r32_RP1210_GetHardwareStatus;
				readDetailedVersionDelegate = cim16r32_RP1210_ReadDetailedVersion;
				ioctlDelegate = cim16r32_RP1210_Ioctl;
				setDataPathDelegate = cim16r32_DorvodorSetDataPath;
			}
			else if ( string.Compare( "CMLNR32", implementation, StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				JavaSystem.LoadLibrary( implementation.ToLower() );

				clientConnectDelegate = cmlnr32_RP1210_ClientConnect;
				clientDisconnectDelegate = cmlnr32_RP1210_ClientDisconnect;
				sendMessageDelegate = cmlnr32_RP1210_SendMessage;
				readMessageDelegate = cmlnr32_RP1210_ReadMessage;
				sendCommandDelegate = cmlnr32_RP1210_SendCommand;
				readVersionDelegate = cmlnr32_RP1210_ReadVersion;
				getErrorMsgDelegate = cmlnr32_RP1210_GetErrorMsg;
				getHardwareStatusDelegate = cmlnr32_RP1210_GetHardwareStatus;
				readDetailedVersionDelegate = cmlnr32_RP1210_ReadDetailedVersion;
				ioctlDelegate = cmlnr32_RP1210_Ioctl;
				// Only this branch binds an extern whose export name is not DorvodorSetDataPath.
				setDataPathDelegate = cmlnr32_SetDataPath;
			}
			else if ( string.Compare( "NEDL3R32", implementation, StringComparison.OrdinalIgnoreCase ) == 0 )
			{
				JavaSystem.LoadLibrary( implementation.ToLower() );

				clientConnectDelegate = nedl3r32_RP1210_ClientConnect;
				clientDisconnectDelegate = nedl3r32_RP1210_ClientDisconnect;
				sendMessageDelegate = nedl3r32_RP1210_SendMessage;
				readMessageDelegate = nedl3r32_RP1210_ReadMessage;
				sendCommandDelegate = nedl3r32_RP1210_SendCommand;
				readVersionDelegate = nedl3r32_RP1210_ReadVersion;
				getErrorMsgDelegate = nedl3r32_RP1210_GetErrorMsg;
				getHardwareStatusDelegate = nedl3r32_RP1210_GetHardwareStatus;
				readDetailedVersionDelegate = nedl3r32_RP1210_ReadDetailedVersion;
				ioctlDelegate = nedl3r32_RP1210_Ioctl;
				setDataPathDelegate = nedl3r32_DorvodorSetDataPath;
			}
			else
			{
				// Thrown after Implementation has been assigned but before any delegate changes.
				// If an earlier call succeeded, its bindings stay in place.
				throw new ArgumentException( string.Format( "The specified implementation '{0}' isn't valid", implementation ) );
			}

			// Environment.SpecialFolder.Personal gives the platform's per-user personal folder.
			// Its path is what the loaded library receives.
			var codeBase = Environment.GetFolderPath( Environment.SpecialFolder.Personal );

			// Runs only after a branch has matched and bound setDataPathDelegate. An unknown name
			// never reaches this line.
			setDataPathDelegate( codeBase );
		}

		#endregion

		#region External Methods

		#region cil7r32 External Methods

		/// <summary>
		/// With no EntryPoint set, P/Invoke looks up an export named exactly like the C# method,
		/// for example cil7r32_RP1210_ClientConnect. The library must export the prefixed names.
		/// </summary>
		[DllImport( "cil7r32" )]
		private static extern Int16 cil7r32_RP1210_ClientConnect( Int32 client, Int16 deviceId, String protocol,
		    Int32 transmitBufferSize, Int32 receiveBufferSize, Int16 isAppPacketizing );

		[DllImport( "cil7r32" )]
		private static extern Int16 cil7r32_RP1210_ClientDisconnect( Int16 clientId );

		[DllImport( "cil7r32" )]
		private static extern Int16 cil7r32_RP1210_GetErrorMsg( Int16 errorCode, Byte[] description );

		[DllImport( "cil7r32" )]
		private static extern Int16 cil7r32_RP1210_GetHardwareStatus( Int16 clientId, Byte[] clientInfo, Int16 infoSize,
		    Int16 blockOnRequest );

		[DllImport( "cil7r32" )]
		private static extern Int16 cil7r32_RP1210_ReadDetailedVersion( Int16 clientId, Byte[] apiVersion, Byte[] dllVersion,
		    Byte[] firmwareVersion );

		/// <summary>
		/// LPArray passes a pointer to the array's first element. Only bufferSize tells the library
		/// how much room it has.
		/// </summary>
		[DllImport( "cil7r32" )]
		private static extern Int16 cil7r32_RP1210_ReadMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] buffer,
		    Int16 bufferSize, Int16 blockOnRead );

		/// <summary>
		/// Void return, so failures can only show in what is written into the four arrays.
		/// </summary>
		[DllImport( "cil7r32" )]
		private static extern void cil7r32_RP1210_ReadVersion( Byte[] dllMajor, Byte[] dllMinor, Byte[] apiMajor, Byte[] apiMinor );

		[DllImport( "cil7r32" )]
		private static extern Int16 cil7r32_RP1210_SendCommand( Int16 commandNumber, Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] clientCommand,
		    Int16 messageSize );

		[DllImport( "cil7r32" )]
		private static extern Int16 cil7r32_RP1210_SendMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] message,
		    Int16 messageLength, Int16 notify, Int16 block );

		/// <summary>
		/// Both arrays cross as bare pointers. The library cannot see their lengths.
		/// </summary>
		[DllImport( "cil7r32" )]
		private static extern Int16 cil7r32_RP1210_Ioctl( Int16 clientId, Int32 ioctlId, Byte[] input, Byte[] output );

		/// <summary>
		/// The export is DorvodorSetDataPath in this library. The prefix on the C# name only keeps
		/// it distinct from the same function in the other libraries.
		/// </summary>
		[DllImport( "cil7r32", EntryPoint = "DorvodorSetDataPath" )]
		private static extern void cil7r32_DorvodorSetDataPath( String path );

		#endregion

		#region cimr32 External Methods

		/// <summary>
		/// Same pattern as cil7r32: each export name equals the C# method name, including the
		/// cimr32_ prefix.
		/// </summary>
		[DllImport( "cimr32" )]
		private static extern Int16 cimr32_RP1210_ClientConnect( Int32 client, Int16 deviceId, String protocol, Int32 transmitBufferSize, Int32 receiveBufferSize, Int16 isAppPacketizing );

		[DllImport( "cimr32" )]
		private static extern Int16 cimr32_RP1210_ClientDisconnect( Int16 clientId );

		[DllImport( "cimr32" )]
		private static extern Int16 cimr32_RP1210_GetErrorMsg( Int16 errorCode, Byte[] description );

		[DllImport( "cimr32" )]
		private static extern Int16 cimr32_RP1210_GetHardwareStatus( Int16 clientId, Byte[] clientInfo, Int16 infoSize, Int16 blockOnRequest );

		[DllImport( "cimr32" )]
		private static extern Int16 cimr32_RP1210_ReadDetailedVersion( Int16 clientId, Byte[] apiVersion, Byte[] dllVersion, Byte[] firmwareVersion );

		[DllImport( "cimr32" )]
		private static extern Int16 cimr32_RP1210_ReadMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] buffer, Int16 bufferSize, Int16 blockOnRead );

		[DllImport( "cimr32" )]
		private static extern void cimr32_RP1210_ReadVersion( Byte[] dllMajor, Byte[] dllMinor, Byte[] apiMajor, Byte[] apiMinor );

		[DllImport( "cimr32" )]
		private static extern Int16 cimr32_RP1210_SendCommand( Int16 commandNumber, Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] clientCommand, Int16 messageSize );

		[DllImport( "cimr32" )]
		private static extern Int16 cimr32_RP1210_SendMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] message, Int16 messageLength, Int16 notify, Int16 block );

		[DllImport( "cimr32" )]
		private static extern Int16 cimr32_RP1210_Ioctl( Int16 clientId, Int32 ioctlId, Byte[] input, Byte[] output );

		/// <summary>
		/// EntryPoint maps this prefixed C# name to the unprefixed DorvodorSetDataPath export.
		/// </summary>
		[DllImport( "cimr32", EntryPoint = "DorvodorSetDataPath" )]
		private static extern void cimr32_DorvodorSetDataPath( String path );

		#endregion

		#region cim16r32 External Methods

		/// <summary>
		/// Export names equal the C# method names here too, so cim16r32 must export
		/// cim16r32_RP1210_ClientConnect and the rest under those exact names.
		/// </summary>
		[DllImport( "cim16r32" )]
		private static extern Int16 cim16r32_RP1210_ClientConnect( Int32 client, Int16 deviceId, String protocol,
		    Int32 transmitBufferSize, Int32 receiveBufferSize, Int16 isAppPacketizing );

		[DllImport( "cim16r32" )]
		private static extern Int16 cim16r32_RP1210_ClientDisconnect( Int16 clientId );

		[DllImport( "cim16r32" )]
		private static extern Int16 cim16r32_RP1210_GetErrorMsg( Int16 errorCode, Byte[] description );

		[DllImport( "cim16r32" )]
		private static extern Int16 cim16r32_RP1210_GetHardwareStatus( Int16 clientId, Byte[] clientInfo, Int16 infoSize,
		    Int16 blockOnRequest );

		[DllImport( "cim16r32" )]
		private static extern Int16 cim16r32_RP1210_ReadDetailedVersion( Int16 clientId, Byte[] apiVersion, Byte[] dllVersion,
		    Byte[] firmwareVersion );

		[DllImport( "cim16r32" )]
		private static extern Int16 cim16r32_RP1210_ReadMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] buffer,
		    Int16 bufferSize, Int16 blockOnRead );

		[DllImport( "cim16r32" )]
		private static extern void cim16r32_RP1210_ReadVersion( Byte[] dllMajor, Byte[] dllMinor, Byte[] apiMajor, Byte[] apiMinor );

		[DllImport( "cim16r32" )]
		private static extern Int16 cim16r32_RP1210_SendCommand( Int16 commandNumber, Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] clientCommand,
		    Int16 messageSize );

		[DllImport( "cim16r32" )]
		private static extern Int16 cim16r32_RP1210_SendMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] message,
		    Int16 messageLength, Int16 notify, Int16 block );

		[DllImport( "cim16r32" )]
		private static extern Int16 cim16r32_RP1210_Ioctl( Int16 clientId, Int32 ioctlId, Byte[] input, Byte[] output );

		/// <summary>
		/// Like the other libraries except cmlnr32, this binds to the shared DorvodorSetDataPath
		/// export name.
		/// </summary>
		[DllImport( "cim16r32", EntryPoint = "DorvodorSetDataPath" )]
		private static extern void cim16r32_DorvodorSetDataPath( String path );

		#endregion

		#region cmlnr32 External Methods

		/// <summary>
		/// Unlike the other libraries, cmlnr32 is bound through an explicit EntryPoint. The export
		/// looked up is the unprefixed RP1210_ClientConnect, and the cmlnr32_ prefix exists only on
		/// the C# side.
		/// </summary>
		[DllImport( "cmlnr32", EntryPoint = "RP1210_ClientConnect" )]
		private static extern Int16 cmlnr32_RP1210_ClientConnect( Int32 client, Int16 deviceId, String protocol,
		    Int32 transmitBufferSize, Int32 receiveBufferSize, Int16 isAppPacketizing );

		[DllImport( "cmlnr32", EntryPoint = "RP1210_ClientDisconnect" )]
		private static extern Int16 cmlnr32_RP1210_ClientDisconnect( Int16 clientId );

		[DllImport( "cmlnr32", EntryPoint = "RP1210_GetErrorMsg" )]
		private static extern Int16 cmlnr32_RP1210_GetErrorMsg( Int16 errorCode, Byte[] description );

		[DllImport( "cmlnr32", EntryPoint = "RP1210_GetHardwareStatus" )]
		private static extern Int16 cmlnr32_RP1210_GetHardwareStatus( Int16 clientId, Byte[] clientInfo, Int16 infoSize,
		    Int16 blockOnRequest );

		[DllImport( "cmlnr32", EntryPoint = "RP1210_ReadDetailedVersion" )]
		private static extern Int16 cmlnr32_RP1210_ReadDetailedVersion( Int16 clientId, Byte[] apiVersion, Byte[] dllVersion,
		    Byte[] firmwareVersion );

		[DllImport( "cmlnr32", EntryPoint = "RP1210_ReadMessage" )]
		private static extern Int16 cmlnr32_RP1210_ReadMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] buffer,
		    Int16 bufferSize, Int16 blockOnRead );

		/// <summary>
		/// The EntryPoint mapping applies to every RP1210 function of cmlnr32, so renaming the C#
		/// method does not change which export is called.
		/// </summary>
		[DllImport( "cmlnr32", EntryPoint = "RP1210_ReadVersion" )]
		private static extern void cmlnr32_RP1210_ReadVersion( Byte[] dllMajor, Byte[] dllMinor, Byte[] apiMajor, Byte[] apiMinor );

		[DllImport( "cmlnr32", EntryPoint = "RP1210_SendCommand" )]
		private static extern Int16 cmlnr32_RP1210_SendCommand( Int16 commandNumber, Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] clientCommand,
		    Int16 messageSize );

		[DllImport( "cmlnr32", EntryPoint = "RP1210_SendMessage" )]
		private static extern Int16 cmlnr32_RP1210_SendMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] message,
		    Int16 messageLength, Int16 notify, Int16 block );

		/// <summary>
		/// The input and output arrays have no lengths attached, the same as for the other
		/// libraries.
		/// </summary>
		[DllImport( "cmlnr32", EntryPoint = "RP1210_Ioctl" )]
		private static extern Int16 cmlnr32_RP1210_Ioctl( Int16 clientId, Int32 ioctlId, Byte[] input, Byte[] output );

		/// <summary>
		/// There is no EntryPoint here, so the export looked up is "cmlnr32_SetDataPath" itself.
		/// This differs from the other libraries, which export DorvodorSetDataPath.
		/// </summary>
		[DllImport( "cmlnr32" )]
		private static extern void cmlnr32_SetDataPath( String path );

		#endregion

		#region nedl3r32 External Methods

		/// <summary>
		/// With no EntryPoint, export names equal the C# method names, for example
		/// nedl3r32_RP1210_ClientConnect.
		/// </summary>
		[DllImport( "nedl3r32" )]
		private static extern Int16 nedl3r32_RP1210_ClientConnect( Int32 client, Int16 deviceId, String protocol,
		    Int32 transmitBufferSize, Int32 receiveBufferSize, Int16 isAppPacketizing );

		[DllImport( "nedl3r32" )]
		private static extern Int16 nedl3r32_RP1210_ClientDisconnect( Int16 clientId );

		[DllImport( "nedl3r32" )]
		private static extern Int16 nedl3r32_RP1210_GetErrorMsg( Int16 errorCode, Byte[] description );

		[DllImport( "nedl3r32" )]
		private static extern Int16 nedl3r32_RP1210_GetHardwareStatus( Int16 clientId, Byte[] clientInfo, Int16 infoSize,
		    Int16 blockOnRequest );

		[DllImport( "nedl3r32" )]
		private static extern Int16 nedl3r32_RP1210_ReadDetailedVersion( Int16 clientId, Byte[] apiVersion, Byte[] dllVersion,
		    Byte[] firmwareVersion );

		[DllImport( "nedl3r32" )]
		private static extern Int16 nedl3r32_RP1210_ReadMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] buffer,
		    Int16 bufferSize, Int16 blockOnRead );

		[DllImport( "nedl3r32" )]
		private static extern void nedl3r32_RP1210_ReadVersion( Byte[] dllMajor, Byte[] dllMinor, Byte[] apiMajor, Byte[] apiMinor );

		[DllImport( "nedl3r32" )]
		private static extern Int16 nedl3r32_RP1210_SendCommand( Int16 commandNumber, Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] clientCommand,
		    Int16 messageSize );

		[DllImport( "nedl3r32" )]
		private static extern Int16 nedl3r32_RP1210_SendMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] message,
		    Int16 messageLength, Int16 notify, Int16 block );

		[DllImport( "nedl3r32" )]
		private static extern Int16 nedl3r32_RP1210_Ioctl( Int16 clientId, Int32 ioctlId, Byte[] input, Byte[] output );

		/// <summary>
		/// Bound to DorvodorSetDataPath through EntryPoint. The nedl3r32_ prefix only keeps the C#
		/// name apart from the other libraries' versions.
		/// </summary>
		[DllImport( "nedl3r32", EntryPoint = "DorvodorSetDataPath" )]
		private static extern void nedl3r32_DorvodorSetDataPath( String path );

		#endregion

		#region nuln2r32 External Methods

		/// <summary>
		/// Export names must match these prefixed C# names exactly, since no EntryPoint is given.
		/// </summary>
		[DllImport( "nuln2r32" )]
		private static extern Int16 nuln2r32_RP1210_ClientConnect( Int32 client, Int16 deviceId, String protocol,
		    Int32 transmitBufferSize, Int32 receiveBufferSize, Int16 isAppPacketizing );

		[DllImport( "nuln2r32" )]
		private static extern Int16 nuln2r32_RP1210_ClientDisconnect( Int16 clientId );

		[DllImport( "nuln2r32" )]
		private static extern Int16 nuln2r32_RP1210_GetErrorMsg( Int16 errorCode, Byte[] description );

		[DllImport( "nuln2r32" )]
		private static extern Int16 nuln2r32_RP1210_GetHardwareStatus( Int16 clientId, Byte[] clientInfo, Int16 infoSize,
		    Int16 blockOnRequest );

		[DllImport( "nuln2r32" )]
		private static extern Int16 nuln2r32_RP1210_ReadDetailedVersion( Int16 clientId, Byte[] apiVersion, Byte[] dllVersion,
		    Byte[] firmwareVersion );

		[DllImport( "nuln2r32" )]
		private static extern Int16 nuln2r32_RP1210_ReadMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] buffer,
		    Int16 bufferSize, Int16 blockOnRead );

		[DllImport( "nuln2r32" )]
		private static extern void nuln2r32_RP1210_ReadVersion( Byte[] dllMajor, Byte[] dllMinor, Byte[] apiMajor, Byte[] apiMinor );

		[DllImport( "nuln2r32" )]
		private static extern Int16 nuln2r32_RP1210_SendCommand( Int16 commandNumber, Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] clientCommand,
		    Int16 messageSize );

		[DllImport( "nuln2r32" )]
		private static extern Int16 nuln2r32_RP1210_SendMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] message,
		    Int16 messageLength, Int16 notify, Int16 block );

		[DllImport( "nuln2r32" )]
		private static extern Int16 nuln2r32_RP1210_Ioctl( Int16 clientId, Int32 ioctlId, Byte[] input, Byte[] output );

		/// <summary>
		/// Maps to the shared DorvodorSetDataPath export name.
		/// </summary>
		[DllImport( "nuln2r32", EntryPoint = "DorvodorSetDataPath" )]
		private static extern void nuln2r32_DorvodorSetDataPath( String path );

		#endregion

		#region nblr32 External Methods

		/// <summary>
		/// As with most libraries here, the symbol resolved on the first call is the full C# name,
		/// such as nblr32_RP1210_ClientConnect.
		/// </summary>
		[DllImport( "nblr32" )]
		private static extern Int16 nblr32_RP1210_ClientConnect( Int32 client, Int16 deviceId, String protocol, Int32 transmitBufferSize, Int32 receiveBufferSize, Int16 isAppPacketizing );

		[DllImport( "nblr32" )]
		private static extern Int16 nblr32_RP1210_ClientDisconnect( Int16 clientId );

		[DllImport( "nblr32" )]
		private static extern Int16 nblr32_RP1210_GetErrorMsg( Int16 errorCode, Byte[] description );

		[DllImport( "nblr32" )]
		private static extern Int16 nblr32_RP1210_GetHardwareStatus( Int16 clientId, Byte[] clientInfo, Int16 infoSize, Int16 blockOnRequest );

		[DllImport( "nblr32" )]
		private static extern Int16 nblr32_RP1210_ReadDetailedVersion( Int16 clientId, Byte[] apiVersion, Byte[] dllVersion, Byte[] firmwareVersion );

		/// <summary>
		/// bufferSize is the only limit the library gets for writing into buffer. It should not
		/// exceed buffer.Length.
		/// </summary>
		[DllImport( "nblr32" )]
		private static extern Int16 nblr32_RP1210_ReadMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] buffer, Int16 bufferSize, Int16 blockOnRead );

		[DllImport( "nblr32" )]
		private static extern void nblr32_RP1210_ReadVersion( Byte[] dllMajor, Byte[] dllMinor, Byte[] apiMajor, Byte[] apiMinor );

		[DllImport( "nblr32" )]
		private static extern Int16 nblr32_RP1210_SendCommand( Int16 commandNumber, Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] clientCommand, Int16 messageSize );

		[DllImport( "nblr32" )]
		private static extern Int16 nblr32_RP1210_SendMessage( Int16 clientId, [In, MarshalAs( UnmanagedType.LPArray )] Byte[] message, Int16 messageLength, Int16 notify, Int16 block );

		[DllImport( "nblr32" )]
		private static extern Int16 nblr32_RP1210_Ioctl( Int16 clientId, Int32 ioctlId, Byte[] input, Byte[] output );

		/// <summary>
		/// Maps to DorvodorSetDataPath. SetImplementation calls it once, right after binding this
		/// library.
		/// </summary>
		[DllImport( "nblr32", EntryPoint = "DorvodorSetDataPath" )]
		private static extern void nblr32_DorvodorSetDataPath( String path );

		#endregion

		#endregion
	}
}
