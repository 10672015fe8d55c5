/*
 * A serializable holder for a voucher code's id, its target id, how many times it has been used,
 * its maximum uses and its code text. Because it is marked [Serializable], .NET serializers such
 * as the one behind view state can store it.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries.Transactions;
using ZenvaLix.Catalog;
using ZenvaLix.Infrastructure;
using ZenvaLix.Umbraco.UI;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.Dialogs
{
    [Serializable]
    public class VoucherPlaceHolder
    {
        public int VoucherCodeId { get; set; }
        public int TargetId { get; set; }
        public int NumberUsed { get; set; }
        public int MaxUses { get; set; }
        public string Code { get; set; }
    }
}
