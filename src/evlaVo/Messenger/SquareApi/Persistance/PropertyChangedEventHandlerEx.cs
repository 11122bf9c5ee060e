/*
 * Declares an event delegate whose argument is a list of PropertyChangedEventArgs, so one call can
 * report several property changes.
 */
using System.Collections.Generic;

namespace evlaVo.Messenger.SquareApi.Persistance
{
    public delegate void PropertyChangedEventHandlerEx(object sender, List<System.ComponentModel.PropertyChangedEventArgs> e);
}
