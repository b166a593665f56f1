/*
 * Defines five acknowledgement values, numbered zero to four in declared order.
 */
namespace Zenvafen.Ralvolor.Core.Enum
{
       using System;

       public enum BluetoothAcknowledge
       {
              Ack = 0,
              Nack = 1,
              Busy = 2,
              Erorr = 3,
              Undefined = 4
       }
}
