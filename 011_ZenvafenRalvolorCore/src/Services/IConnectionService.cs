namespace Zenvafen.Ralvolor.Core.Services
{
       using Zenvafen.Ralvolor.Bluetooth.Models;

       /// <summary>
       /// Connection contract; ConnectToRalvolor takes a MAC address, ReconnectToRalvolor takes none.
       /// </summary>
       public interface IConnectionService
       {
              string LocalBluetoothName { get; }    

              bool HasDeviceConnected { get; }

              BluetoothAdapterStatus BluetoothStatus { get; }

              void StartBackgroundProcess();

              void StopBackgroundProcess();

              void ScanFirms();

              void ConnectToRalvolor(string macAddress);

              void ReconnectToRalvolor();

              /// <summary>
              /// DisconnectFromRalvolor and DisconnectRalvolor are separate members; implementations may
              /// differ.
              /// </summary>
              void DisconnectFromRalvolor();

              void DisconnectRalvolor();

              bool IsBluetoothOn();
       }
}
