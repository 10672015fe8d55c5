-- The example shop of the site's storefront page (ZenvaLix.Admin/site/shop/Default.aspx), loaded after schema.sql into the
-- site's database (README): one store with one catalog, a category of two products with their prices, a country, a
-- shipping method, a payment method of the default payment method service whose pipeline checks the order out and whose
-- AcceptUrl brings the shopper back to the shop, a campaign with the voucher code WELCOME10 (10 % off the order lines) and
-- the store's e-mail profile, whose order confirmation is the host's page 1100 (/shop/, site/config/umbraco.config). Each row
-- takes what the back office's create dialog gives it: the definitions and the data type of schema.sql.

INSERT INTO zenvaLix_Currency (ISOCode, ExchangeRate, Deleted, Guid) VALUES ('EUR', 100, 0, UUID());
SET @currency = LAST_INSERT_ID();
INSERT INTO zenvaLix_PriceGroup (Name, VATRate, CurrencyId, Deleted, CreatedOn, ModifiedOn, Guid) VALUES ('EUR 25 %', 0.25, @currency, 0, NOW(), NOW(), UUID());
SET @priceGroup = LAST_INSERT_ID();

INSERT INTO zenvaLix_EmailType (Name, Deleted, CreatedOn, ModifiedOn, Guid) VALUES ('OrderConfirmation', 0, NOW(), NOW(), UUID());
SET @emailType = LAST_INSERT_ID();
INSERT INTO zenvaLix_EmailProfile (Name, Deleted, CreatedOn, ModifiedOn, Guid) VALUES ('Shop', 0, NOW(), NOW(), UUID());
SET @emailProfile = LAST_INSERT_ID();
INSERT INTO zenvaLix_EmailContent (CultureCode, Subject, ContentId, EmailProfileId, EmailTypeId, Guid) VALUES ('en-US', 'Your order {orderNumber}', '1100', @emailProfile, @emailType, UUID());
INSERT INTO zenvaLix_EmailProfileInformation (FromName, FromAddress, EmailProfileId, EmailTypeId, Guid) VALUES ('Example shop', 'shop@example.com', @emailProfile, @emailType, UUID());

INSERT INTO zenvaLix_OrderNumberSerie (OrderNumberName, Prefix, Increment, CurrentNumber, Deleted, Guid) VALUES ('Shop', 'WEB-', 1, 1000, 0, UUID());
SET @serie = LAST_INSERT_ID();
INSERT INTO zenvaLix_ProductCatalogGroup (Name, Deleted, CreateCustomersAsMembers, ProductReviewsRequireApproval, CurrencyId, EmailProfileId, OrderNumberId, DefinitionId, CreatedOn, ModifiedOn, Guid)
    VALUES ('Shop', 0, 0, 0, @currency, @emailProfile, @serie, (SELECT DefinitionId FROM zenvaLix_Definition WHERE Guid = '36EE1BBB-251A-4F84-8446-099D8A757E70'), NOW(), NOW(), UUID());
SET @store = LAST_INSERT_ID();
INSERT INTO zenvaLix_ProductCatalog (Name, Deleted, DisplayOnWebSite, ShowPricesIncludingVAT, SortOrder, LimitedAccess, PriceGroupId, ProductCatalogGroupId, DefinitionId, CreatedOn, ModifiedOn, Guid)
    VALUES ('Shop', 0, 1, 1, 0, 0, @priceGroup, @store, (SELECT DefinitionId FROM zenvaLix_Definition WHERE Guid = 'B274DFEC-51BE-48BB-B11E-CF43FA103B90'), NOW(), NOW(), UUID());
SET @catalog = LAST_INSERT_ID();
INSERT INTO zenvaLix_ProductCatalogPriceGroupRelation (ProductCatalogId, PriceGroupId) VALUES (@catalog, @priceGroup);
INSERT INTO zenvaLix_Category (Name, DisplayOnSite, Deleted, SortOrder, ProductCatalogId, DefinitionId, CreatedOn, ModifiedOn, Guid)
    VALUES ('Coffee', 1, 0, 0, @catalog, (SELECT DefinitionId FROM zenvaLix_Definition WHERE Guid = 'A75D9F0D-B839-43CA-8E37-235BE2982256'), NOW(), NOW(), UUID());
SET @category = LAST_INSERT_ID();
INSERT INTO zenvaLix_ProductDefinition (Name, Deleted, SortOrder, CreatedOn, ModifiedOn, Guid) VALUES ('Coffee', 0, 0, NOW(), NOW(), UUID());
SET @definition = LAST_INSERT_ID();

INSERT INTO zenvaLix_Product (Sku, Name, DisplayOnSite, AllowOrdering, ProductDefinitionId, CreatedOn, ModifiedOn, Guid) VALUES ('COF-1', 'Espresso beans', 1, 1, @definition, NOW(), NOW(), UUID());
SET @product = LAST_INSERT_ID();
INSERT INTO zenvaLix_Price (Amount, PriceGroupId, Guid) VALUES (12.00, @priceGroup, UUID());
INSERT INTO zenvaLix_ProductPrice (MinimumQuantity, ProductId, PriceId, Guid) VALUES (1, @product, LAST_INSERT_ID(), UUID());
INSERT INTO zenvaLix_CategoryProductRelation (SortOrder, ProductId, CategoryId, Guid) VALUES (0, @product, @category, UUID());
INSERT INTO zenvaLix_Product (Sku, Name, DisplayOnSite, AllowOrdering, ProductDefinitionId, CreatedOn, ModifiedOn, Guid) VALUES ('COF-2', 'Filter coffee', 1, 1, @definition, NOW(), NOW(), UUID());
SET @product = LAST_INSERT_ID();
INSERT INTO zenvaLix_Price (Amount, PriceGroupId, Guid) VALUES (8.00, @priceGroup, UUID());
INSERT INTO zenvaLix_ProductPrice (MinimumQuantity, ProductId, PriceId, Guid) VALUES (1, @product, LAST_INSERT_ID(), UUID());
INSERT INTO zenvaLix_CategoryProductRelation (SortOrder, ProductId, CategoryId, Guid) VALUES (1, @product, @category, UUID());

INSERT INTO zenvaLix_Country (Name, Culture, Deleted, Guid) VALUES ('Denmark', 'da-DK', 0, UUID());
SET @country = LAST_INSERT_ID();
INSERT INTO zenvaLix_ShippingMethod (Name, ServiceName, Deleted, Guid) VALUES ('Standard', 'SinglePriceService', 0, UUID());
SET @shipping = LAST_INSERT_ID();
INSERT INTO zenvaLix_ShippingMethodCountry (CountryId, ShippingMethodId) VALUES (@country, @shipping);
INSERT INTO zenvaLix_ProductCatalogGroupShippingMethodMap (ProductCatalogGroupId, ShippingMethodId) VALUES (@store, @shipping);
INSERT INTO zenvaLix_ShippingMethodPrice (Price, PriceGroupId, ShippingMethodId, Guid) VALUES (4.00, @priceGroup, @shipping, UUID());

INSERT INTO zenvaLix_Definition (Name, Description, Deleted, BuiltIn, DefinitionTypeId, CreatedOn, ModifiedOn, Guid) VALUES ('Card', 'The payment page', 0, 0, 4, NOW(), NOW(), UUID());
SET @paymentDefinition = LAST_INSERT_ID();
INSERT INTO zenvaLix_DefinitionField (Name, Multilingual, Deleted, BuiltIn, DisplayOnSite, RenderInEditor, Searchable, SortOrder, DefinitionId, DataTypeId, Guid)
    VALUES ('AcceptUrl', 0, 0, 0, 0, 1, 0, 0, @paymentDefinition, (SELECT DataTypeId FROM zenvaLix_DataType WHERE DefinitionName = 'ShortText'), UUID());
SET @acceptUrl = LAST_INSERT_ID();
INSERT INTO zenvaLix_PaymentMethod (Name, FeePercent, PaymentMethodServiceName, Pipeline, Enabled, Deleted, DefinitionId, ModifiedOn, Guid)
    VALUES ('Card', 0, 'Default Payment Method Service', 'Checkout', 1, 0, @paymentDefinition, NOW(), UUID());
SET @payment = LAST_INSERT_ID();
INSERT INTO zenvaLix_PaymentMethodProperty (Value, DefinitionFieldId, PaymentMethodId, Guid) VALUES ('/shop/?paid=true', @acceptUrl, @payment, UUID());
INSERT INTO zenvaLix_ProductCatalogGroupPaymentMethodMap (PaymentMethodId, ProductCatalogGroupId) VALUES (@payment, @store);
INSERT INTO zenvaLix_PaymentMethodCountry (PaymentMethodId, CountryId) VALUES (@payment, @country);

INSERT INTO zenvaLix_Campaign (Name, StartsOn, EndsOn, Enabled, Priority, Deleted, CreatedOn, ModifiedOn, Guid) VALUES ('Welcome', '2020-01-01', '2099-12-31', 1, 0, 0, NOW(), NOW(), UUID());
SET @campaign = LAST_INSERT_ID();
INSERT INTO zenvaLix_ProductCatalogGroupCampaignRelation (CampaignId, ProductCatalogGroupId) VALUES (@campaign, @store);
INSERT INTO zenvaLix_CampaignItem (CampaignId, Name, Enabled, Deleted, Priority, AllowNextCampaignItems, AnyTargetAppliesAwards, AnyTargetAdvertises, DefinitionId, CreatedOn, ModifiedOn, Guid)
    VALUES (@campaign, 'Welcome voucher', 1, 0, 0, 1, 1, 0, (SELECT DefinitionId FROM zenvaLix_Definition WHERE Name = 'Default Campaign Item'), NOW(), NOW(), UUID());
SET @campaignItem = LAST_INSERT_ID();
INSERT INTO zenvaLix_Target (EnabledForDisplay, EnabledForApply, CampaignItemId, Guid) VALUES (0, 1, @campaignItem, UUID());
SET @target = LAST_INSERT_ID();
INSERT INTO zenvaLix_VoucherTarget (VoucherTargetId, Name, Guid) VALUES (@target, 'Welcome', UUID());
INSERT INTO zenvaLix_VoucherCode (TargetId, NumberUsed, MaxUses, Code, Guid) VALUES (@target, 0, 100, 'WELCOME10', UUID());
INSERT INTO zenvaLix_Award (Name, CampaignItemId, Guid) VALUES ('10 % off', @campaignItem, UUID());
INSERT INTO zenvaLix_PercentOffOrderLinesAward (PercentOffOrderLinesAwardId, PercentOff, Guid) VALUES (LAST_INSERT_ID(), 10, UUID());

-- The store's roles that the checkout's feed of placed orders reads, as the back office makes them (it makes the others the
-- first time it is used).
INSERT INTO zenvaLix_Role (RoleType, Name, ProductCatalogGroupId, Guid) VALUES (20, 'Shop', @store, UUID());
INSERT INTO zenvaLix_Role (RoleType, Name, ParentRoleId, ProductCatalogGroupId, Guid) VALUES (30, 'PurchaseOrders', LAST_INSERT_ID(), @store, UUID());
