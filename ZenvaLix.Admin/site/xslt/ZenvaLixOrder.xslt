<?xml version="1.0" encoding="UTF-8"?>
<!-- The example shop's order, as a host's XSLT macro renders it through the XSLT library (ZenvaLix.Xslt.Library, the
     extension object under urn:zenvalix): its lines, discounts, shipment, payments and totals. The macro's parameter
     orderNumber names the order. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform" xmlns:zenvalix="urn:zenvalix" exclude-result-prefixes="zenvalix">
  <xsl:output method="html" omit-xml-declaration="yes" indent="no" />
  <xsl:param name="orderNumber" />
  <xsl:template match="/">
    <xsl:for-each select="zenvalix:GetPurchaseOrder($orderNumber)/purchaseOrder">
      <div class="order">
        <h2>Order <xsl:value-of select="@orderNumber" /> (<xsl:value-of select="@status" />)</h2>
        <p><xsl:value-of select="concat(billingAddress/address/@firstName, ' ', billingAddress/address/@lastName, ', ', billingAddress/address/@emailAddress)" /></p>
        <table>
          <xsl:for-each select="lineItems/lineItem">
            <tr><td><xsl:value-of select="@sku" /></td><td><xsl:value-of select="@productName" /></td><td><xsl:value-of select="@quantity" /></td><td><xsl:value-of select="zenvalix:FormatCurrency(@total)" /></td></tr>
            <xsl:for-each select="discounts/discount">
              <tr><td /><td><xsl:value-of select="@description" /></td><td /><td>-<xsl:value-of select="zenvalix:FormatCurrency(@amountOff)" /></td></tr>
            </xsl:for-each>
          </xsl:for-each>
          <xsl:for-each select="shipments/shipment">
            <tr><td /><td><xsl:value-of select="@name" /></td><td /><td><xsl:value-of select="zenvalix:FormatCurrency(@shipmentTotal)" /></td></tr>
          </xsl:for-each>
          <tr><td /><td>VAT</td><td /><td><xsl:value-of select="zenvalix:FormatCurrency(@vat)" /></td></tr>
          <tr><td /><td>Total</td><td /><td><xsl:value-of select="concat(@billingCurrency, ' ', zenvalix:FormatCurrency(@orderTotal))" /></td></tr>
          <xsl:for-each select="payments/payment">
            <tr><td /><td>Paid by <xsl:value-of select="@name" /></td><td /><td><xsl:value-of select="zenvalix:FormatCurrency(@amount)" /></td></tr>
          </xsl:for-each>
        </table>
      </div>
    </xsl:for-each>
  </xsl:template>
</xsl:stylesheet>
