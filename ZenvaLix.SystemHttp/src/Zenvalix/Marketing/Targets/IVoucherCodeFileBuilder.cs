namespace ZenvaLix.Marketing.Targets
{
    /// <summary>
    /// Builds the text file of the unused promo codes of a promo code criterion.
    /// </summary>
    public interface IVoucherCodeFileBuilder
    {
        VoucherCodeFileBuilderResult Build(VoucherCodeFileBuilderRequest request);
    }
}
