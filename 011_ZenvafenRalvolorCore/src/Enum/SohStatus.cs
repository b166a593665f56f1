/*
 * Defines four status kinds, with Invalid as zero and so the default.
 */
namespace Zenvafen.Ralvolor.Core.Enum
{
       using System;

       public enum SohStatus
       {
              Invalid = 0,
              Instant = 1,
              Initial = 2,
              Value = 3
       }
}
