/*
 * Gives one static factory method for each of five database stored procedures. Every call builds a
 * new object and looks up the provider again by the same key, so no instance is shared between
 * callers. Callers add any parameters and run the procedure themselves.
 */
using SubSonic.Schema;
using SubSonic.DataProviders;

namespace ZenvaLix.Entities{
    /// <summary>
    /// Each method builds a new StoredProcedure on the "ZenvaLix" provider with no parameters set.
    /// </summary>
    public class SPs{
        

        public static StoredProcedure GetOrderNumber()
        {
            // The name passed in must match the stored procedure's name in the database exactly,
            // because nothing here checks it before the procedure runs.
            StoredProcedure sp=new StoredProcedure("zenvaLix_GetOrderNumber",ProviderFactory.GetProvider("ZenvaLix"));
            
        return sp;
        }
        

        public static StoredProcedure GetProductTop10()
        {
            StoredProcedure sp=new StoredProcedure("zenvaLix_GetProductTop10",ProviderFactory.GetProvider("ZenvaLix"));
            
        return sp;
        }
        

        public static StoredProcedure GetProductView()
        {
            StoredProcedure sp=new StoredProcedure("zenvaLix_GetProductView",ProviderFactory.GetProvider("ZenvaLix"));
            
        return sp;
        }
        

        public static StoredProcedure GetTotalSales()
        {
            StoredProcedure sp=new StoredProcedure("zenvaLix_GetTotalSales",ProviderFactory.GetProvider("ZenvaLix"));
            
        return sp;
        }
        

        public static StoredProcedure ProductSearchSimple()
        {
            StoredProcedure sp=new StoredProcedure("zenvaLix_ProductSearchSimple",ProviderFactory.GetProvider("ZenvaLix"));
            
        return sp;
        }
        
    }
}
