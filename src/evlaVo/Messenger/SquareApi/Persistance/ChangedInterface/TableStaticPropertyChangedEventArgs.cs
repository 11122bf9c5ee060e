/*
 * Carries a reflected property and a table name for a change event. Both are plain settable values
 * with no checks, so either may be null unless the code raising the event fills it.
 */
using System;
using System.Reflection;

namespace evlaVo.Messenger.SquareApi.Persistance.ChangedInterface
{
    public class TableStaticPropertyChangedEventArgs : EventArgs
    {
        private PropertyInfo _propertyInfo;
        private string _tableName;

        public PropertyInfo PropertyInfo
        {
            get
            {
                return _propertyInfo;
            }
            set
            {
                _propertyInfo = value;
            }
        }

        public string TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
            }
        }
    }
}
