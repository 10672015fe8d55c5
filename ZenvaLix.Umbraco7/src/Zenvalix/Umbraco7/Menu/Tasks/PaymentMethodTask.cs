/*
 * Deletes a payment method from the backend tree by parsing its id from Alias, loading it and
 * running the "DeletePaymentMethod" pipeline. A bad id or a missing entity makes Delete return
 * false without running anything.
 */
using System;
using umbraco.interfaces;
using ZenvaLix.Infrastructure;
using ZenvaLix.Pipelines;

namespace ZenvaLix.Umbraco7.Menu.Tasks
{
    public class PaymentMethodTask : Task
    {
        public override bool Save()
        {
            throw new NotImplementedException();
        }

        public override bool Delete()
        {

            int id;

            if (!TryGetCurrentId(out id)) return false;

            var paymentMethod = EntitiesV2.PaymentMethod.Get(id);

            if (paymentMethod == null) return false;

            ObjectFactory.Instance.Resolve<IPipeline<EntitiesV2.PaymentMethod>>("DeletePaymentMethod").Execute(paymentMethod);
            
            return true;
        }

        bool TryGetCurrentId(out int id)
        {
            var zenvaLixPaymentMethodAliasSuffix = "paymentMethod_";
            // Leading characters from the prefix's character set are stripped, so
            // "paymentMethod_3" gives "3".
            return int.TryParse(Alias.TrimStart(zenvaLixPaymentMethodAliasSuffix.ToCharArray()), out id);
        }
    }
}
