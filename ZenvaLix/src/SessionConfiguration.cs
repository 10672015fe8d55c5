/*
 * Process-wide holder for the mapping assembly and the connection string name. Initialize must run
 * before Instance is read; reading it earlier throws InvalidOperationException, and calling
 * Initialize again replaces the stored instance.
 */
using System;
using System.Reflection;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix
{ 
    public class SessionConfiguration
    {
        private static SessionConfiguration _instance;

         public static SessionConfiguration Instance
         {
            get { 
                if( _instance == null )
               {
                  throw new InvalidOperationException( "Cannot initialize SessionConfiguration. The framework has not been configured." );
               }

               return _instance;
            }
         }

        public Assembly MappingAssembly { get; private set; }
        public string ConnectionStringName { get; private set; }

        /// <summary>
        /// Private, so Initialize is the only way to create an instance.
        /// </summary>
        private SessionConfiguration()
        {
        }

        public static void Initialize(Assembly mappingAssembly, string connectionStringName)
        {
            _instance = new SessionConfiguration()
                            {
                                MappingAssembly = mappingAssembly,
                                ConnectionStringName = connectionStringName
                            };

        }
    }
}
