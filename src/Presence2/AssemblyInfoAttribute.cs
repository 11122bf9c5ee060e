/*
 * Defines an attribute whose constructor accepts a string and discards it.
 */
using System;

namespace Presence2
{
   class AssemblyInfoAttribute : Attribute
   {
     public  AssemblyInfoAttribute(String str)
     {
     }
   }

}
