/*
 * Defines five toggle states; Disable is zero, so an unset field reads Disable.
 */
namespace Zenvafen.Ralvolor.Core.Enum
{
       using System;

       public enum SwitchToggleState
       {
              Disable = 0,
              None = 1,
              Both = 2,
              Left = 3,
              Right = 4
       }
}
