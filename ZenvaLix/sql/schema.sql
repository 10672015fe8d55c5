-- ZenvaLix database schema for MariaDB (run with sql_mode=MSSQL and lower_case_table_names=1).
-- The tables, columns and keys of the NHibernate class maps in src/EntitiesV2/Maps (with the
-- conventions SessionProvider applies: table zenvaLix_<Entity>, key <Entity>Id, foreign key
-- <ReferencedType>Id), the columns the SQL in src reads, and the columns only the v1 entities in
-- src/Entities read. Guids are CHAR(36). Load into an empty database.

CREATE TABLE zenvaLix_Address (
    AddressId INT NOT NULL AUTO_INCREMENT,
    Line1 VARCHAR(255),
    Line2 VARCHAR(255),
    PostalCode VARCHAR(255),
    City VARCHAR(255),
    State VARCHAR(255),
    Attention VARCHAR(255),
    CompanyName VARCHAR(255),
    AddressName VARCHAR(255),
    FirstName VARCHAR(255),
    LastName VARCHAR(255),
    EmailAddress VARCHAR(255),
    PhoneNumber VARCHAR(255),
    MobilePhoneNumber VARCHAR(255),
    Guid CHAR(36),
    CountryId INT NOT NULL,
    CustomerId INT NOT NULL,
    PRIMARY KEY (AddressId)
);

CREATE TABLE zenvaLix_AdminPage (
    AdminPageId INT NOT NULL AUTO_INCREMENT,
    FullName VARCHAR(255),
    ActiveTab VARCHAR(255),
    Guid CHAR(36),
    PRIMARY KEY (AdminPageId)
);

CREATE TABLE zenvaLix_AdminTab (
    AdminTabId INT NOT NULL AUTO_INCREMENT,
    VirtualPath VARCHAR(255) NOT NULL,
    SortOrder INT,
    MultiLingual TINYINT(1),
    ResouceKey VARCHAR(255),
    HasSaveButton TINYINT(1),
    HasDeleteButton TINYINT(1),
    Enabled TINYINT(1),
    Guid CHAR(36),
    AdminPageId INT NOT NULL,
    PRIMARY KEY (AdminTabId)
);

CREATE TABLE zenvaLix_AmountOffOrderLinesAward (
    AmountOffOrderLinesAwardId INT NOT NULL,
    AmountOff DECIMAL(19,5) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (AmountOffOrderLinesAwardId)
);

CREATE TABLE zenvaLix_AmountOffOrderTotalAward (
    AmountOffOrderTotalAwardId INT NOT NULL,
    AmountOff DECIMAL(19,5) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (AmountOffOrderTotalAwardId)
);

CREATE TABLE zenvaLix_AmountOffUnitAward (
    AmountOffUnitAwardId INT NOT NULL,
    AmountOff DECIMAL(19,5) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (AmountOffUnitAwardId)
);

CREATE TABLE zenvaLix_AuthenticationRedirectUrl (
    AuthenticationRedirectUrlId INT NOT NULL AUTO_INCREMENT,
    Url VARCHAR(255),
    Guid CHAR(36),
    ProductCatalogGroupId INT,
    PRIMARY KEY (AuthenticationRedirectUrlId)
);

CREATE TABLE zenvaLix_Award (
    AwardId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    CampaignItemId INT,
    PRIMARY KEY (AwardId)
);

CREATE TABLE zenvaLix_Campaign (
    CampaignId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255),
    StartsOn DATETIME NOT NULL,
    EndsOn DATETIME NOT NULL,
    Enabled TINYINT(1) NOT NULL,
    Priority INT,
    Deleted TINYINT(1) NOT NULL,
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    Guid CHAR(36),
    PRIMARY KEY (CampaignId)
);

CREATE TABLE zenvaLix_CampaignItem (
    CampaignItemId INT NOT NULL AUTO_INCREMENT,
    CampaignId INT,
    Name VARCHAR(255),
    Enabled TINYINT(1) NOT NULL,
    Deleted TINYINT(1) NOT NULL,
    Priority INT,
    AllowNextCampaignItems TINYINT(1),
    CreatedOn DATETIME,
    AnyTargetAppliesAwards TINYINT(1) NOT NULL,
    AnyTargetAdvertises TINYINT(1) NOT NULL,
    ModifiedOn DATETIME,
    CreatedBy VARCHAR(255),
    ModifiedBy VARCHAR(255),
    Guid CHAR(36),
    DefinitionId INT,
    PRIMARY KEY (CampaignItemId)
);

CREATE TABLE zenvaLix_CampaignItemProperty (
    CampaignItemPropertyId INT NOT NULL AUTO_INCREMENT,
    Value TEXT,
    CultureCode VARCHAR(255),
    Guid CHAR(36),
    CampaignItemId INT,
    DefinitionFieldId INT,
    PRIMARY KEY (CampaignItemPropertyId)
);

CREATE TABLE zenvaLix_Category (
    CategoryId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    DisplayOnSite TINYINT(1),
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    ModifiedBy VARCHAR(255),
    ModifiedOn DATETIME,
    Deleted TINYINT(1),
    SortOrder INT,
    ImageMediaId VARCHAR(255),
    Guid CHAR(36),
    DefinitionId INT,
    ParentCategoryId INT,
    ProductCatalogId INT NOT NULL,
    PRIMARY KEY (CategoryId)
);

CREATE TABLE zenvaLix_CategoryDescription (
    CategoryDescriptionId INT NOT NULL AUTO_INCREMENT,
    CultureCode VARCHAR(5) NOT NULL,
    DisplayName VARCHAR(255) NOT NULL,
    Description TEXT,
    Guid CHAR(36),
    CategoryId INT NOT NULL,
    ContentId INT, -- v1 entities (src/Entities)
    RenderAsContent TINYINT(1) NOT NULL DEFAULT 0, -- v1 entities (src/Entities)
    PRIMARY KEY (CategoryDescriptionId)
);

CREATE TABLE zenvaLix_CategoryProductRelation (
    CategoryProductRelationId INT NOT NULL AUTO_INCREMENT,
    SortOrder INT,
    Guid CHAR(36),
    ProductId INT NOT NULL,
    CategoryId INT NOT NULL,
    PRIMARY KEY (CategoryProductRelationId)
);

CREATE TABLE zenvaLix_CategoryProperty (
    CategoryPropertyId INT NOT NULL AUTO_INCREMENT,
    Value TEXT,
    CultureCode VARCHAR(255),
    Guid CHAR(36),
    CategoryId INT,
    DefinitionFieldId INT,
    PRIMARY KEY (CategoryPropertyId)
);

CREATE TABLE zenvaLix_CategoryTarget (
    CategoryTargetId INT NOT NULL,
    Name VARCHAR(255) NOT NULL,
    CategoryGuids VARCHAR(255),
    Guid CHAR(36),
    PRIMARY KEY (CategoryTargetId)
);

CREATE TABLE zenvaLix_Country (
    CountryId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    Culture VARCHAR(255) NOT NULL,
    Deleted TINYINT(1),
    Guid CHAR(36),
    PRIMARY KEY (CountryId)
);

CREATE TABLE zenvaLix_Currency (
    CurrencyId INT NOT NULL AUTO_INCREMENT,
    ISOCode VARCHAR(255) NOT NULL,
    ExchangeRate INT,
    Deleted TINYINT(1),
    Guid CHAR(36),
    PRIMARY KEY (CurrencyId)
);

CREATE TABLE zenvaLix_CurrencyExchangeRate (
    CurrencyExchangeRateId INT NOT NULL AUTO_INCREMENT,
    Rate DECIMAL(19,5),
    Guid CHAR(36),
    FromCurrencyId INT NOT NULL,
    ToCurrencyId INT NOT NULL,
    PRIMARY KEY (CurrencyExchangeRateId)
);

CREATE TABLE zenvaLix_Customer (
    CustomerId INT NOT NULL AUTO_INCREMENT,
    FirstName VARCHAR(255) NOT NULL,
    LastName VARCHAR(255) NOT NULL,
    EmailAddress VARCHAR(255),
    PhoneNumber VARCHAR(255),
    MobilePhoneNumber VARCHAR(255),
    MemberId VARCHAR(255),
    Guid CHAR(36),
    UmbracoMemberId INT, -- v1 entities (src/Entities)
    PRIMARY KEY (CustomerId)
);

CREATE TABLE zenvaLix_DataType (
    DataTypeId INT NOT NULL AUTO_INCREMENT,
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    BuiltIn TINYINT(1),
    DefinitionName VARCHAR(255) NOT NULL,
    Deleted TINYINT(1),
    Nullable TINYINT(1),
    TypeName VARCHAR(255) NOT NULL,
    ValidationExpression VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    DefinitionId INT,
    PRIMARY KEY (DataTypeId)
);

CREATE TABLE zenvaLix_DataTypeEnum (
    DataTypeEnumId INT NOT NULL AUTO_INCREMENT,
    Deleted TINYINT(1),
    Value VARCHAR(255),
    SortOrder INT NOT NULL,
    Guid CHAR(36),
    DataTypeId INT NOT NULL,
    PRIMARY KEY (DataTypeEnumId)
);

CREATE TABLE zenvaLix_DataTypeEnumDescription (
    DataTypeEnumDescriptionId INT NOT NULL AUTO_INCREMENT,
    Description VARCHAR(255),
    DisplayName VARCHAR(255) NOT NULL,
    CultureCode VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    DataTypeEnumId INT NOT NULL,
    PRIMARY KEY (DataTypeEnumDescriptionId)
);

CREATE TABLE zenvaLix_Definition (
    DefinitionId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255),
    Description VARCHAR(255) NOT NULL,
    Deleted TINYINT(1) NOT NULL,
    SortOrder INT,
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    BuiltIn TINYINT(1),
    Guid CHAR(36),
    DefinitionTypeId INT,
    PRIMARY KEY (DefinitionId)
);

CREATE TABLE zenvaLix_DefinitionField (
    DefinitionFieldId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255),
    DisplayOnSite TINYINT(1),
    Multilingual TINYINT(1),
    RenderInEditor TINYINT(1),
    Searchable TINYINT(1),
    SortOrder INT,
    Deleted TINYINT(1),
    DefaultValue TEXT,
    BuiltIn TINYINT(1),
    Guid CHAR(36),
    DataTypeId INT,
    DefinitionId INT,
    PRIMARY KEY (DefinitionFieldId)
);

CREATE TABLE zenvaLix_DefinitionFieldDescription (
    DefinitionFieldDescriptionId INT NOT NULL AUTO_INCREMENT,
    CultureCode VARCHAR(255),
    DisplayName VARCHAR(255),
    Description VARCHAR(255),
    Guid CHAR(36),
    DefinitionFieldId INT,
    PRIMARY KEY (DefinitionFieldDescriptionId)
);

CREATE TABLE zenvaLix_DefinitionRelation (
    DefinitionRelationId INT NOT NULL AUTO_INCREMENT,
    Guid CHAR(36),
    DefinitionId INT,
    ParentDefinitionId INT,
    SortOrder INT,
    PRIMARY KEY (DefinitionRelationId)
);

CREATE TABLE zenvaLix_DefinitionType (
    DefinitionTypeId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255),
    SortOrder INT,
    Deleted TINYINT(1) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (DefinitionTypeId)
);

CREATE TABLE zenvaLix_DefinitionTypeDescription (
    DefinitionTypeDescriptionId INT NOT NULL AUTO_INCREMENT,
    CultureCode VARCHAR(255) NOT NULL,
    DisplayName VARCHAR(255) NOT NULL,
    Description VARCHAR(255),
    Guid CHAR(36),
    DefinitionTypeId INT NOT NULL,
    PRIMARY KEY (DefinitionTypeDescriptionId)
);

CREATE TABLE zenvaLix_Discount (
    DiscountId INT NOT NULL AUTO_INCREMENT,
    CampaignName VARCHAR(255),
    CampaignItemName VARCHAR(255),
    Description VARCHAR(255),
    AmountOffTotal DECIMAL(19,5) NOT NULL,
    CreatedOn DATETIME,
    ModifiedOn DATETIME,
    CreatedBy VARCHAR(255),
    ModifiedBy VARCHAR(255),
    Guid CHAR(36),
    OrderId INT,
    PRIMARY KEY (DiscountId)
);

CREATE TABLE zenvaLix_DiscountSpecificOrderLineAward (
    DiscountSpecificOrderLineAwardId INT NOT NULL,
    AmountOff DECIMAL(19,5) NOT NULL,
    Sku VARCHAR(255),
    VariantSku VARCHAR(255),
    DiscountTarget INT NOT NULL,
    AmountType INT NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (DiscountSpecificOrderLineAwardId)
);

CREATE TABLE zenvaLix_DynamicOrderPropertyTarget (
    DynamicOrderPropertyTargetId INT NOT NULL,
    Value TEXT NOT NULL,
    `key` VARCHAR(255) NOT NULL,
    CompareMode INT NOT NULL,
    TargetOrderLine TINYINT(1) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (DynamicOrderPropertyTargetId)
);

CREATE TABLE zenvaLix_EmailContent (
    EmailContentId INT NOT NULL AUTO_INCREMENT,
    CultureCode VARCHAR(255) NOT NULL,
    Subject VARCHAR(255),
    ContentId VARCHAR(255),
    Guid CHAR(36),
    EmailProfileId INT NOT NULL,
    EmailTypeId INT NOT NULL,
    PRIMARY KEY (EmailContentId)
);

CREATE TABLE zenvaLix_EmailParameter (
    EmailParameterId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    GlobalResourceKey VARCHAR(255) NOT NULL,
    QueryStringKey VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (EmailParameterId)
);

CREATE TABLE zenvaLix_EmailProfile (
    EmailProfileId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    Deleted TINYINT(1),
    Guid CHAR(36),
    PRIMARY KEY (EmailProfileId)
);

CREATE TABLE zenvaLix_EmailProfileInformation (
    EmailProfileInformationId INT NOT NULL AUTO_INCREMENT,
    FromName VARCHAR(255) NOT NULL,
    FromAddress VARCHAR(255) NOT NULL,
    CcAddress VARCHAR(255),
    BccAddress VARCHAR(255),
    Guid CHAR(36),
    EmailProfileId INT NOT NULL,
    EmailTypeId INT NOT NULL,
    PRIMARY KEY (EmailProfileInformationId)
);

CREATE TABLE zenvaLix_EmailType (
    EmailTypeId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    Description VARCHAR(255),
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    Deleted TINYINT(1),
    Guid CHAR(36),
    PRIMARY KEY (EmailTypeId)
);

CREATE TABLE zenvaLix_EmailTypeParameter (
    EmailTypeId INT NOT NULL,
    EmailParameterId INT NOT NULL,
    PRIMARY KEY (EmailTypeId, EmailParameterId)
);

CREATE TABLE zenvaLix_EntityProperty (
    EntityPropertyId INT NOT NULL AUTO_INCREMENT,
    Value TEXT NOT NULL,
    Version INT NOT NULL,
    CultureCode VARCHAR(255),
    EntityId CHAR(36) NOT NULL,
    Guid CHAR(36),
    DefinitionFieldId INT NOT NULL,
    PRIMARY KEY (EntityPropertyId)
);

CREATE TABLE zenvaLix_EntityUi (
    EntityUiId INT NOT NULL AUTO_INCREMENT,
    Type VARCHAR(255) NOT NULL UNIQUE,
    VirtualPathUi VARCHAR(255) NOT NULL,
    SortOrder INT,
    Guid CHAR(36),
    PRIMARY KEY (EntityUiId)
);

CREATE TABLE zenvaLix_EntityUiDescription (
    EntityUiDescriptionId INT NOT NULL AUTO_INCREMENT,
    CultureCode VARCHAR(255) NOT NULL,
    DisplayName VARCHAR(255) NOT NULL,
    Description VARCHAR(255),
    Guid CHAR(36),
    EntityUiId INT NOT NULL,
    PRIMARY KEY (EntityUiDescriptionId)
);

CREATE TABLE zenvaLix_FreeGiftAward (
    FreeGiftAwardId INT NOT NULL,
    Sku VARCHAR(255) NOT NULL,
    VariantSku VARCHAR(255),
    Guid CHAR(36),
    PRIMARY KEY (FreeGiftAwardId)
);

CREATE TABLE zenvaLix_OrderAddress (
    OrderAddressId INT NOT NULL AUTO_INCREMENT,
    FirstName VARCHAR(255) NOT NULL,
    LastName VARCHAR(255) NOT NULL,
    EmailAddress VARCHAR(255),
    PhoneNumber VARCHAR(255),
    MobilePhoneNumber VARCHAR(255),
    Line1 VARCHAR(255) NOT NULL,
    Line2 VARCHAR(255),
    PostalCode VARCHAR(255) NOT NULL,
    City VARCHAR(255) NOT NULL,
    State VARCHAR(255),
    Attention VARCHAR(255),
    CompanyName VARCHAR(255),
    AddressName VARCHAR(255),
    Guid CHAR(36),
    CountryId INT NOT NULL,
    OrderId INT,
    PRIMARY KEY (OrderAddressId)
);

CREATE TABLE zenvaLix_OrderAmountTarget (
    OrderAmountTargetId INT NOT NULL,
    MinAmount DECIMAL(19,5) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (OrderAmountTargetId)
);

CREATE TABLE zenvaLix_OrderLine (
    OrderLineId INT NOT NULL AUTO_INCREMENT,
    Sku VARCHAR(255) NOT NULL,
    ProductName VARCHAR(255) NOT NULL,
    Price DECIMAL(19,5),
    Quantity INT,
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    Discount DECIMAL(19,5),
    UnitDiscount DECIMAL(19,5),
    VAT DECIMAL(19,5),
    Total DECIMAL(19,5),
    VATRate DECIMAL(19,5),
    VariantSku VARCHAR(255),
    Guid CHAR(36),
    ShipmentId INT,
    OrderId INT NOT NULL,
    PRIMARY KEY (OrderLineId)
);

CREATE TABLE zenvaLix_OrderLineDiscountRelation (
    DiscountId INT NOT NULL,
    OrderLineId INT NOT NULL,
    PRIMARY KEY (OrderLineId, DiscountId)
);

CREATE TABLE zenvaLix_OrderNumberSerie (
    OrderNumberId INT NOT NULL AUTO_INCREMENT,
    OrderNumberName VARCHAR(255) NOT NULL,
    Prefix VARCHAR(255),
    Postfix VARCHAR(255),
    Increment INT,
    CurrentNumber INT,
    Deleted TINYINT(1),
    Guid CHAR(36),
    PRIMARY KEY (OrderNumberId)
);

CREATE TABLE zenvaLix_OrderProperty (
    OrderPropertyId INT NOT NULL AUTO_INCREMENT,
    `key` VARCHAR(255) NOT NULL,
    Value TEXT NOT NULL,
    Guid CHAR(36),
    OrderId INT NOT NULL,
    OrderLineId INT,
    PRIMARY KEY (OrderPropertyId)
);

CREATE TABLE zenvaLix_OrderStatus (
    OrderStatusId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    Sort INT,
    RenderChildren TINYINT(1),
    RenderInMenu TINYINT(1),
    ExternalId VARCHAR(255),
    IncludeInAuditTrail TINYINT(1),
    AllowUpdate TINYINT(1),
    AlwaysAvailable TINYINT(1),
    Pipeline VARCHAR(255),
    AllowOrderEdit TINYINT(1),
    Guid CHAR(36),
    NextOrderStatusId INT,
    `Order` INT, -- v1 entities (src/Entities)
    PRIMARY KEY (OrderStatusId)
);

CREATE TABLE zenvaLix_OrderStatusAudit (
    OrderStatusAuditId INT NOT NULL AUTO_INCREMENT,
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    Message VARCHAR(255),
    Guid CHAR(36),
    NewOrderStatusId INT NOT NULL,
    OrderId INT NOT NULL,
    PRIMARY KEY (OrderStatusAuditId)
);

CREATE TABLE zenvaLix_OrderStatusDescription ( -- v1 entities (src/Entities)
    OrderStatusId INT NOT NULL,
    CultureCode VARCHAR(255) NOT NULL,
    DisplayName VARCHAR(255) NOT NULL,
    Description VARCHAR(255),
    PRIMARY KEY (OrderStatusId, CultureCode)
);

CREATE TABLE zenvaLix_Payment (
    PaymentId INT NOT NULL AUTO_INCREMENT,
    TransactionId VARCHAR(255),
    PaymentMethodName VARCHAR(255) NOT NULL,
    Created DATETIME,
    Fee DECIMAL(19,5),
    FeeTotal DECIMAL(19,5),
    FeePercentage DECIMAL(19,5),
    Amount DECIMAL(19,5),
    ReferenceId VARCHAR(255),
    Tax DECIMAL(19,5),
    TaxRate DECIMAL(19,5),
    GrossAmount DECIMAL(19,5),
    Guid CHAR(36),
    PaymentMethodId INT NOT NULL,
    PaymentStatusId INT NOT NULL,
    OrderId INT NOT NULL,
    PRIMARY KEY (PaymentId)
);

CREATE TABLE zenvaLix_PaymentMethod (
    PaymentMethodId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    FeePercent DECIMAL(19,5),
    ImageMediaId VARCHAR(255),
    PaymentMethodServiceName VARCHAR(255),
    Pipeline VARCHAR(255),
    Enabled TINYINT(1),
    Deleted TINYINT(1),
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    Guid CHAR(36),
    DefinitionId INT,
    PRIMARY KEY (PaymentMethodId)
);

CREATE TABLE zenvaLix_PaymentMethodCountry (
    PaymentMethodId INT NOT NULL,
    CountryId INT NOT NULL,
    PRIMARY KEY (PaymentMethodId, CountryId)
);

CREATE TABLE zenvaLix_PaymentMethodDescription (
    PaymentMethodDescriptionId INT NOT NULL AUTO_INCREMENT,
    CultureCode VARCHAR(255) NOT NULL,
    DisplayName VARCHAR(255) NOT NULL,
    Description VARCHAR(255),
    Guid CHAR(36),
    PaymentMethodId INT NOT NULL,
    PRIMARY KEY (PaymentMethodDescriptionId)
);

CREATE TABLE zenvaLix_PaymentMethodFee (
    PaymentMethodFeeId INT NOT NULL AUTO_INCREMENT,
    Fee DECIMAL(19,5),
    Guid CHAR(36),
    PaymentMethodId INT NOT NULL,
    PriceGroupId INT NOT NULL,
    CurrencyId INT, -- v1 entities (src/Entities)
    PRIMARY KEY (PaymentMethodFeeId)
);

CREATE TABLE zenvaLix_PaymentMethodProperty (
    PaymentMethodPropertyId INT NOT NULL AUTO_INCREMENT,
    Value TEXT,
    CultureCode VARCHAR(255),
    Guid CHAR(36),
    DefinitionFieldId INT,
    PaymentMethodId INT,
    PRIMARY KEY (PaymentMethodPropertyId)
);

CREATE TABLE zenvaLix_PaymentProperty (
    PaymentPropertyId INT NOT NULL AUTO_INCREMENT,
    `key` VARCHAR(255) NOT NULL,
    Value TEXT NOT NULL,
    Guid CHAR(36),
    PaymentId INT,
    PRIMARY KEY (PaymentPropertyId)
);

CREATE TABLE zenvaLix_PaymentStatus (
    PaymentStatusId INT NOT NULL,
    Name VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (PaymentStatusId)
);

CREATE TABLE zenvaLix_PercentOffOrderLinesAward (
    PercentOffOrderLinesAwardId INT NOT NULL,
    PercentOff DECIMAL(19,5) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (PercentOffOrderLinesAwardId)
);

CREATE TABLE zenvaLix_PercentOffOrderTotalAward (
    PercentOffOrderTotalAwardId INT NOT NULL,
    PercentOff DECIMAL(19,5) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (PercentOffOrderTotalAwardId)
);

CREATE TABLE zenvaLix_PercentOffShippingTotalAward (
    PercentOffShippingTotalAwardId INT NOT NULL,
    PercentOff DECIMAL(19,5) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (PercentOffShippingTotalAwardId)
);

CREATE TABLE zenvaLix_Permission (
    RoleId INT NOT NULL,
    UserId INT NOT NULL,
    PRIMARY KEY (UserId, RoleId)
);

CREATE TABLE zenvaLix_Price (
    PriceId INT NOT NULL AUTO_INCREMENT,
    Amount DECIMAL(19,5),
    Guid CHAR(36),
    PriceGroupId INT,
    PRIMARY KEY (PriceId)
);

CREATE TABLE zenvaLix_PriceGroup (
    PriceGroupId INT NOT NULL AUTO_INCREMENT,
    VATRate DECIMAL(19,5),
    Name VARCHAR(255),
    Deleted TINYINT(1),
    Description VARCHAR(255),
    ModifiedBy VARCHAR(255),
    ModifiedOn DATETIME,
    CreatedBy VARCHAR(255),
    CreatedOn DATETIME,
    Guid CHAR(36),
    CurrencyId INT,
    PRIMARY KEY (PriceGroupId)
);

CREATE TABLE zenvaLix_PriceGroupPrice (
    PriceGroupPriceId INT NOT NULL AUTO_INCREMENT,
    Price DECIMAL(19,5),
    DiscountPrice DECIMAL(19,5),
    PriceGroupId INT NOT NULL,
    ProductId INT NOT NULL,
    PRIMARY KEY (PriceGroupPriceId)
);

CREATE TABLE zenvaLix_PriceGroupTarget (
    PriceGroupTargetId INT NOT NULL,
    PriceGroupName VARCHAR(255),
    Guid CHAR(36),
    PRIMARY KEY (PriceGroupTargetId)
);

CREATE TABLE zenvaLix_Product (
    ProductId INT NOT NULL AUTO_INCREMENT,
    Sku VARCHAR(30) NOT NULL,
    VariantSku VARCHAR(255),
    Name VARCHAR(255) NOT NULL,
    DisplayOnSite TINYINT(1),
    ThumbnailImageMediaId VARCHAR(255),
    PrimaryImageMediaId VARCHAR(255),
    Weight DECIMAL(19,5),
    AllowOrdering TINYINT(1),
    ModifiedBy VARCHAR(255),
    ModifiedOn DATETIME,
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    Rating DOUBLE,
    Guid CHAR(36),
    ProductDefinitionId INT NOT NULL,
    ParentProductId INT,
    PRIMARY KEY (ProductId)
);

CREATE TABLE zenvaLix_ProductCatalog (
    ProductCatalogId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    Deleted TINYINT(1),
    CreatedBy VARCHAR(255),
    CreatedOn DATETIME,
    DisplayOnWebSite TINYINT(1),
    ModifiedBy VARCHAR(255),
    ModifiedOn DATETIME,
    ShowPricesIncludingVAT TINYINT(1),
    SortOrder INT,
    LimitedAccess TINYINT(1),
    Guid CHAR(36),
    PriceGroupId INT NOT NULL,
    ProductCatalogGroupId INT NOT NULL,
    DefinitionId INT,
    IsVirtual TINYINT(1) NOT NULL DEFAULT 0, -- v1 entities (src/Entities)
    PRIMARY KEY (ProductCatalogId)
);

CREATE TABLE zenvaLix_ProductCatalogAccess (
    ProductCatalogId INT NOT NULL,
    MemberGroupId INT NOT NULL,
    PRIMARY KEY (ProductCatalogId, MemberGroupId)
);

CREATE TABLE zenvaLix_ProductCatalogDescription (
    ProductCatalogDescriptionId INT NOT NULL AUTO_INCREMENT,
    CultureCode VARCHAR(255) NOT NULL,
    DisplayName VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    ProductCatalogId INT NOT NULL,
    PRIMARY KEY (ProductCatalogDescriptionId)
);

CREATE TABLE zenvaLix_ProductCatalogGroup (
    ProductCatalogGroupId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    Description VARCHAR(255),
    DomainId VARCHAR(255),
    Deleted TINYINT(1),
    CreateCustomersAsMembers TINYINT(1),
    ProductReviewsRequireApproval TINYINT(1),
    MemberGroupId VARCHAR(255),
    MemberTypeId VARCHAR(255),
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    Guid CHAR(36),
    Secret VARCHAR(255),
    OrderNumberId INT,
    CurrencyId INT NOT NULL,
    EmailProfileId INT NOT NULL,
    DefinitionId INT,
    CreateCustomersAsUmbracoMembers TINYINT(1) NOT NULL DEFAULT 0, -- v1 entities (src/Entities)
    UmbracoDomainId INT, -- v1 entities (src/Entities)
    UmbracoMemberGroupId INT, -- v1 entities (src/Entities)
    UmbracoMemberTypeId INT, -- v1 entities (src/Entities)
    PRIMARY KEY (ProductCatalogGroupId)
);

CREATE TABLE zenvaLix_ProductCatalogGroupCampaignRelation (
    CampaignId INT NOT NULL,
    ProductCatalogGroupId INT NOT NULL,
    PRIMARY KEY (CampaignId, ProductCatalogGroupId)
);

CREATE TABLE zenvaLix_ProductCatalogGroupPaymentMethodMap (
    PaymentMethodId INT NOT NULL,
    ProductCatalogGroupId INT NOT NULL,
    PRIMARY KEY (PaymentMethodId, ProductCatalogGroupId)
);

CREATE TABLE zenvaLix_ProductCatalogGroupShippingMethodMap (
    ProductCatalogGroupId INT NOT NULL,
    ShippingMethodId INT NOT NULL,
    PRIMARY KEY (ShippingMethodId, ProductCatalogGroupId)
);

CREATE TABLE zenvaLix_ProductCatalogGroupTarget (
    ProductCatalogGroupTargetId INT NOT NULL,
    Name VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (ProductCatalogGroupTargetId)
);

CREATE TABLE zenvaLix_ProductCatalogPriceGroupRelation (
    ProductCatalogId INT NOT NULL,
    PriceGroupId INT NOT NULL,
    PRIMARY KEY (ProductCatalogId, PriceGroupId)
);

CREATE TABLE zenvaLix_ProductCatalogTarget (
    ProductCatalogTargetId INT NOT NULL,
    Name VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (ProductCatalogTargetId)
);

CREATE TABLE zenvaLix_ProductDefinition (
    ProductDefinitionId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    Deleted TINYINT(1),
    Description VARCHAR(255),
    SortOrder INT,
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    Guid CHAR(36),
    PRIMARY KEY (ProductDefinitionId)
);

CREATE TABLE zenvaLix_ProductDefinitionField (
    ProductDefinitionFieldId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    DisplayOnSite TINYINT(1),
    IsVariantProperty TINYINT(1),
    Multilingual TINYINT(1),
    RenderInEditor TINYINT(1),
    Searchable TINYINT(1),
    Deleted TINYINT(1),
    SortOrder INT,
    Facet TINYINT(1),
    Guid CHAR(36),
    DataTypeId INT NOT NULL,
    ProductDefinitionId INT NOT NULL,
    PRIMARY KEY (ProductDefinitionFieldId)
);

CREATE TABLE zenvaLix_ProductDefinitionFieldDescription (
    ProductDefinitionFieldDescriptionId INT NOT NULL AUTO_INCREMENT,
    CultureCode VARCHAR(255) NOT NULL,
    DisplayName VARCHAR(255) NOT NULL,
    Description VARCHAR(255),
    Guid CHAR(36),
    ProductDefinitionFieldId INT NOT NULL,
    PRIMARY KEY (ProductDefinitionFieldDescriptionId)
);

CREATE TABLE zenvaLix_ProductDefinitionRelation (
    ProductDefinitionRelationId INT NOT NULL AUTO_INCREMENT,
    Guid CHAR(36),
    ProductDefinitionId INT NOT NULL,
    ParentProductDefinitionId INT NOT NULL,
    SortOrder INT NOT NULL,
    PRIMARY KEY (ProductDefinitionRelationId)
);

CREATE TABLE zenvaLix_ProductDescription (
    ProductDescriptionId INT NOT NULL AUTO_INCREMENT,
    CultureCode VARCHAR(255) NOT NULL,
    DisplayName VARCHAR(255) NOT NULL,
    ShortDescription TEXT,
    LongDescription TEXT,
    Guid CHAR(36),
    ProductId INT NOT NULL,
    PRIMARY KEY (ProductDescriptionId)
);

CREATE TABLE zenvaLix_ProductDescriptionProperty (
    ProductDescriptionPropertyId INT NOT NULL AUTO_INCREMENT,
    Value TEXT,
    Guid CHAR(36),
    ProductDefinitionFieldId INT NOT NULL,
    ProductDescriptionId INT NOT NULL,
    PRIMARY KEY (ProductDescriptionPropertyId)
);

CREATE TABLE zenvaLix_ProductPrice (
    ProductPriceId INT NOT NULL AUTO_INCREMENT,
    MinimumQuantity INT,
    Guid CHAR(36),
    ProductId INT,
    PriceId INT,
    PRIMARY KEY (ProductPriceId)
);

CREATE TABLE zenvaLix_ProductProperty (
    ProductPropertyId INT NOT NULL AUTO_INCREMENT,
    Value TEXT,
    Guid CHAR(36),
    ProductDefinitionFieldId INT,
    ProductId INT,
    PRIMARY KEY (ProductPropertyId)
);

CREATE TABLE zenvaLix_ProductRelation (
    ProductRelationId INT NOT NULL AUTO_INCREMENT,
    Guid CHAR(36),
    ProductId INT NOT NULL,
    RelatedProductId INT NOT NULL,
    ProductRelationTypeId INT NOT NULL,
    PRIMARY KEY (ProductRelationId)
);

CREATE TABLE zenvaLix_ProductRelationType (
    ProductRelationTypeId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    Description VARCHAR(255),
    CreatedBy VARCHAR(255),
    CreatedOn DATETIME,
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    Guid CHAR(36),
    PRIMARY KEY (ProductRelationTypeId)
);

CREATE TABLE zenvaLix_ProductReview (
    ProductReviewId INT NOT NULL AUTO_INCREMENT,
    ReviewHeadline VARCHAR(255),
    ReviewText VARCHAR(255),
    Rating INT,
    CreatedOn DATETIME,
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    CultureCode VARCHAR(255),
    Ip VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    CustomerId INT,
    ProductCatalogGroupId INT,
    ProductId INT,
    ProductReviewStatusId INT,
    PRIMARY KEY (ProductReviewId)
);

CREATE TABLE zenvaLix_ProductReviewComment (
    ProductReviewCommentId INT NOT NULL AUTO_INCREMENT,
    ProductReviewId INT,
    CustomerId INT,
    CreatedOn DATETIME,
    ModifiedOn DATETIME,
    ModifiedBy VARCHAR(255),
    CultureCode VARCHAR(255),
    Comment VARCHAR(255),
    Helpful TINYINT(1) NOT NULL,
    Unhelpful TINYINT(1) NOT NULL,
    Ip VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    ProductReviewStatusId INT,
    PRIMARY KEY (ProductReviewCommentId)
);

CREATE TABLE zenvaLix_ProductReviewStatus (
    ProductReviewStatusId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    Deleted TINYINT(1) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (ProductReviewStatusId)
);

CREATE TABLE zenvaLix_ProductTarget (
    ProductTargetId INT NOT NULL,
    Skus TEXT,
    Guid CHAR(36),
    PRIMARY KEY (ProductTargetId)
);

CREATE TABLE zenvaLix_PurchaseOrder (
    OrderId INT NOT NULL AUTO_INCREMENT,
    BasketId CHAR(36),
    OrderNumber VARCHAR(255),
    CultureCode VARCHAR(255),
    CreatedDate DATETIME,
    ModifiedOn DATETIME,
    CompletedDate DATETIME,
    Note VARCHAR(255),
    VAT DECIMAL(19,5),
    OrderTotal DECIMAL(19,5),
    Discount DECIMAL(19,5),
    DiscountTotal DECIMAL(19,5),
    ShippingTotal DECIMAL(19,5),
    PaymentTotal DECIMAL(19,5),
    TaxTotal DECIMAL(19,5),
    SubTotal DECIMAL(19,5),
    OrderGuid CHAR(36) NOT NULL DEFAULT (UUID()),
    Guid CHAR(36),
    CustomerId INT,
    OrderStatusId INT NOT NULL,
    CurrencyId INT NOT NULL,
    ProductCatalogGroupId INT NOT NULL,
    BillingAddressId INT,
    PRIMARY KEY (OrderId)
);

CREATE TABLE zenvaLix_QuantityTarget (
    QuantityTargetId INT NOT NULL,
    MinQuantity INT NOT NULL,
    TargetOrderLine TINYINT(1) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (QuantityTargetId)
);

CREATE TABLE zenvaLix_Role (
    RoleId INT NOT NULL AUTO_INCREMENT,
    RoleType INT NOT NULL,
    Name VARCHAR(255),
    Guid CHAR(36),
    ParentRoleId INT,
    ProductCatalogGroupId INT,
    CultureCode VARCHAR(255),
    PriceGroupId INT,
    ProductCatalogId INT,
    PRIMARY KEY (RoleId)
);

CREATE TABLE zenvaLix_Shipment (
    ShipmentId INT NOT NULL AUTO_INCREMENT,
    ShipmentName VARCHAR(255) NOT NULL,
    CreatedOn DATETIME,
    CreatedBy VARCHAR(255),
    ShipmentPrice DECIMAL(19,5),
    DeliveryNote TEXT,
    TrackAndTrace VARCHAR(255),
    Tax DECIMAL(19,5),
    TaxRate DECIMAL(19,5),
    ShipmentTotal DECIMAL(19,5),
    ShipmentDiscount DECIMAL(19,5),
    Guid CHAR(36),
    ShipmentAddressId INT,
    ShippingMethodId INT NOT NULL,
    OrderId INT NOT NULL,
    OrderLineId INT, -- v1 entities (src/Entities)
    PRIMARY KEY (ShipmentId)
);

CREATE TABLE zenvaLix_ShipmentDiscountRelation (
    ShipmentId INT NOT NULL,
    DiscountId INT NOT NULL,
    PRIMARY KEY (ShipmentId, DiscountId)
);

CREATE TABLE zenvaLix_ShippingMethod (
    ShippingMethodId INT NOT NULL AUTO_INCREMENT,
    Name VARCHAR(255) NOT NULL,
    ImageMediaId VARCHAR(255),
    ServiceName VARCHAR(255),
    Deleted TINYINT(1),
    Guid CHAR(36),
    PaymentMethodId INT,
    PRIMARY KEY (ShippingMethodId)
);

CREATE TABLE zenvaLix_ShippingMethodCountry (
    CountryId INT NOT NULL,
    ShippingMethodId INT NOT NULL,
    PRIMARY KEY (ShippingMethodId, CountryId)
);

CREATE TABLE zenvaLix_ShippingMethodDescription (
    ShippingMethodDescriptionId INT NOT NULL AUTO_INCREMENT,
    DisplayName VARCHAR(255) NOT NULL,
    Description VARCHAR(255),
    DeliveryText VARCHAR(255),
    CultureCode VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    ShippingMethodId INT NOT NULL,
    PRIMARY KEY (ShippingMethodDescriptionId)
);

CREATE TABLE zenvaLix_ShippingMethodPaymentMethods (
    ShippingMethodId INT NOT NULL,
    PaymentMethodId INT NOT NULL,
    PRIMARY KEY (ShippingMethodId, PaymentMethodId)
);

CREATE TABLE zenvaLix_ShippingMethodPrice (
    ShippingMethodPriceId INT NOT NULL AUTO_INCREMENT,
    Price DECIMAL(19,5),
    Guid CHAR(36),
    PriceGroupId INT NOT NULL,
    ShippingMethodId INT NOT NULL,
    CurrencyId INT, -- v1 entities (src/Entities)
    PRIMARY KEY (ShippingMethodPriceId)
);

CREATE TABLE zenvaLix_ShippingMethodsTarget (
    ShippingMethodsTargetId INT NOT NULL,
    ShippingMethodsIdsList VARCHAR(255),
    Guid CHAR(36),
    PRIMARY KEY (ShippingMethodsTargetId)
);

CREATE TABLE zenvaLix_SystemVersion (
    SchemaVersion INT NOT NULL, -- v1 entities (src/Entities)
    AssemblyVersion VARCHAR(50) NOT NULL, -- read at start (ZenvaLix.Admin InitializeAppsModule), must equal the ZenvaLix assembly version
    PRIMARY KEY (SchemaVersion)
);

-- The host's grants of its back-office sections to its users, in the host's database that ZenvaLix shares; the Umbraco 7
-- installer's undo of the section (ZenvaLix.Umbraco7.Installer AddApplicationCustom) revokes the section's grants here.
CREATE TABLE umbracoUser2app (
    [user] INT NOT NULL,
    app VARCHAR(50) NOT NULL,
    PRIMARY KEY ([user], app)
);

CREATE TABLE zenvaLix_Target (
    TargetId INT NOT NULL AUTO_INCREMENT,
    EnabledForDisplay TINYINT(1),
    EnabledForApply TINYINT(1),
    Guid CHAR(36),
    CampaignItemId INT,
    PRIMARY KEY (TargetId)
);

CREATE TABLE zenvaLix_User (
    UserId INT NOT NULL AUTO_INCREMENT,
    ExternalId VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (UserId)
);

CREATE TABLE zenvaLix_UserGroup (
    UserGroupId INT NOT NULL AUTO_INCREMENT,
    ExternalId VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (UserGroupId)
);

CREATE TABLE zenvaLix_UserGroupPermission (
    RoleId INT NOT NULL,
    UserGroupId INT NOT NULL,
    PRIMARY KEY (UserGroupId, RoleId)
);

CREATE TABLE zenvaLix_UserWidgetSetting (
    UserWidgetSettingId INT NOT NULL AUTO_INCREMENT,
    Section VARCHAR(255),
    PositionX VARCHAR(255),
    PositionY VARCHAR(255),
    Width VARCHAR(255),
    Height VARCHAR(255),
    WidgetName VARCHAR(255),
    DisplayName VARCHAR(255),
    Guid CHAR(36),
    UserId INT,
    PRIMARY KEY (UserWidgetSettingId)
);

CREATE TABLE zenvaLix_UserWidgetSettingProperty (
    UserWidgetSettingPropertyId INT NOT NULL AUTO_INCREMENT,
    `key` VARCHAR(255),
    Value VARCHAR(255),
    Guid CHAR(36),
    UserWidgetSettingId INT,
    PRIMARY KEY (UserWidgetSettingPropertyId)
);

CREATE TABLE zenvaLix_VoucherCode (
    VoucherCodeId INT NOT NULL AUTO_INCREMENT,
    TargetId INT,
    NumberUsed INT NOT NULL,
    MaxUses INT NOT NULL,
    Code VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (VoucherCodeId)
);

CREATE TABLE zenvaLix_VoucherTarget (
    VoucherTargetId INT NOT NULL,
    Name VARCHAR(255) NOT NULL,
    Guid CHAR(36),
    PRIMARY KEY (VoucherTargetId)
);

ALTER TABLE zenvaLix_Address ADD FOREIGN KEY (CountryId) REFERENCES zenvaLix_Country (CountryId);
ALTER TABLE zenvaLix_Address ADD FOREIGN KEY (CustomerId) REFERENCES zenvaLix_Customer (CustomerId);
ALTER TABLE zenvaLix_AdminTab ADD FOREIGN KEY (AdminPageId) REFERENCES zenvaLix_AdminPage (AdminPageId);
ALTER TABLE zenvaLix_AmountOffOrderLinesAward ADD FOREIGN KEY (AmountOffOrderLinesAwardId) REFERENCES zenvaLix_Award (AwardId);
ALTER TABLE zenvaLix_AmountOffOrderTotalAward ADD FOREIGN KEY (AmountOffOrderTotalAwardId) REFERENCES zenvaLix_Award (AwardId);
ALTER TABLE zenvaLix_AmountOffUnitAward ADD FOREIGN KEY (AmountOffUnitAwardId) REFERENCES zenvaLix_Award (AwardId);
ALTER TABLE zenvaLix_AuthenticationRedirectUrl ADD FOREIGN KEY (ProductCatalogGroupId) REFERENCES zenvaLix_ProductCatalogGroup (ProductCatalogGroupId);
ALTER TABLE zenvaLix_Award ADD FOREIGN KEY (CampaignItemId) REFERENCES zenvaLix_CampaignItem (CampaignItemId);
ALTER TABLE zenvaLix_CampaignItem ADD FOREIGN KEY (CampaignId) REFERENCES zenvaLix_Campaign (CampaignId);
ALTER TABLE zenvaLix_CampaignItem ADD FOREIGN KEY (DefinitionId) REFERENCES zenvaLix_Definition (DefinitionId);
ALTER TABLE zenvaLix_CampaignItemProperty ADD FOREIGN KEY (CampaignItemId) REFERENCES zenvaLix_CampaignItem (CampaignItemId);
ALTER TABLE zenvaLix_CampaignItemProperty ADD FOREIGN KEY (DefinitionFieldId) REFERENCES zenvaLix_DefinitionField (DefinitionFieldId);
ALTER TABLE zenvaLix_Category ADD FOREIGN KEY (DefinitionId) REFERENCES zenvaLix_Definition (DefinitionId);
ALTER TABLE zenvaLix_Category ADD FOREIGN KEY (ParentCategoryId) REFERENCES zenvaLix_Category (CategoryId);
ALTER TABLE zenvaLix_Category ADD FOREIGN KEY (ProductCatalogId) REFERENCES zenvaLix_ProductCatalog (ProductCatalogId);
ALTER TABLE zenvaLix_CategoryDescription ADD FOREIGN KEY (CategoryId) REFERENCES zenvaLix_Category (CategoryId);
ALTER TABLE zenvaLix_CategoryProductRelation ADD FOREIGN KEY (CategoryId) REFERENCES zenvaLix_Category (CategoryId);
ALTER TABLE zenvaLix_CategoryProductRelation ADD FOREIGN KEY (ProductId) REFERENCES zenvaLix_Product (ProductId);
ALTER TABLE zenvaLix_CategoryProperty ADD FOREIGN KEY (CategoryId) REFERENCES zenvaLix_Category (CategoryId);
ALTER TABLE zenvaLix_CategoryProperty ADD FOREIGN KEY (DefinitionFieldId) REFERENCES zenvaLix_DefinitionField (DefinitionFieldId);
ALTER TABLE zenvaLix_CategoryTarget ADD FOREIGN KEY (CategoryTargetId) REFERENCES zenvaLix_Target (TargetId);
ALTER TABLE zenvaLix_CurrencyExchangeRate ADD FOREIGN KEY (FromCurrencyId) REFERENCES zenvaLix_Currency (CurrencyId);
ALTER TABLE zenvaLix_CurrencyExchangeRate ADD FOREIGN KEY (ToCurrencyId) REFERENCES zenvaLix_Currency (CurrencyId);
ALTER TABLE zenvaLix_DataType ADD FOREIGN KEY (DefinitionId) REFERENCES zenvaLix_Definition (DefinitionId);
ALTER TABLE zenvaLix_DataTypeEnum ADD FOREIGN KEY (DataTypeId) REFERENCES zenvaLix_DataType (DataTypeId);
ALTER TABLE zenvaLix_DataTypeEnumDescription ADD FOREIGN KEY (DataTypeEnumId) REFERENCES zenvaLix_DataTypeEnum (DataTypeEnumId);
ALTER TABLE zenvaLix_Definition ADD FOREIGN KEY (DefinitionTypeId) REFERENCES zenvaLix_DefinitionType (DefinitionTypeId);
ALTER TABLE zenvaLix_DefinitionField ADD FOREIGN KEY (DataTypeId) REFERENCES zenvaLix_DataType (DataTypeId);
ALTER TABLE zenvaLix_DefinitionField ADD FOREIGN KEY (DefinitionId) REFERENCES zenvaLix_Definition (DefinitionId);
ALTER TABLE zenvaLix_DefinitionFieldDescription ADD FOREIGN KEY (DefinitionFieldId) REFERENCES zenvaLix_DefinitionField (DefinitionFieldId);
ALTER TABLE zenvaLix_DefinitionRelation ADD FOREIGN KEY (DefinitionId) REFERENCES zenvaLix_Definition (DefinitionId);
ALTER TABLE zenvaLix_DefinitionRelation ADD FOREIGN KEY (ParentDefinitionId) REFERENCES zenvaLix_Definition (DefinitionId);
ALTER TABLE zenvaLix_DefinitionTypeDescription ADD FOREIGN KEY (DefinitionTypeId) REFERENCES zenvaLix_DefinitionType (DefinitionTypeId);
ALTER TABLE zenvaLix_Discount ADD FOREIGN KEY (OrderId) REFERENCES zenvaLix_PurchaseOrder (OrderId);
ALTER TABLE zenvaLix_DiscountSpecificOrderLineAward ADD FOREIGN KEY (DiscountSpecificOrderLineAwardId) REFERENCES zenvaLix_Award (AwardId);
ALTER TABLE zenvaLix_DynamicOrderPropertyTarget ADD FOREIGN KEY (DynamicOrderPropertyTargetId) REFERENCES zenvaLix_Target (TargetId);
ALTER TABLE zenvaLix_EmailContent ADD FOREIGN KEY (EmailProfileId) REFERENCES zenvaLix_EmailProfile (EmailProfileId);
ALTER TABLE zenvaLix_EmailContent ADD FOREIGN KEY (EmailTypeId) REFERENCES zenvaLix_EmailType (EmailTypeId);
ALTER TABLE zenvaLix_EmailProfileInformation ADD FOREIGN KEY (EmailProfileId) REFERENCES zenvaLix_EmailProfile (EmailProfileId);
ALTER TABLE zenvaLix_EmailProfileInformation ADD FOREIGN KEY (EmailTypeId) REFERENCES zenvaLix_EmailType (EmailTypeId);
ALTER TABLE zenvaLix_EmailTypeParameter ADD FOREIGN KEY (EmailParameterId) REFERENCES zenvaLix_EmailParameter (EmailParameterId);
ALTER TABLE zenvaLix_EmailTypeParameter ADD FOREIGN KEY (EmailTypeId) REFERENCES zenvaLix_EmailType (EmailTypeId);
ALTER TABLE zenvaLix_EntityProperty ADD FOREIGN KEY (DefinitionFieldId) REFERENCES zenvaLix_DefinitionField (DefinitionFieldId);
ALTER TABLE zenvaLix_EntityUiDescription ADD FOREIGN KEY (EntityUiId) REFERENCES zenvaLix_EntityUi (EntityUiId);
ALTER TABLE zenvaLix_FreeGiftAward ADD FOREIGN KEY (FreeGiftAwardId) REFERENCES zenvaLix_Award (AwardId);
ALTER TABLE zenvaLix_OrderAddress ADD FOREIGN KEY (CountryId) REFERENCES zenvaLix_Country (CountryId);
ALTER TABLE zenvaLix_OrderAddress ADD FOREIGN KEY (OrderId) REFERENCES zenvaLix_PurchaseOrder (OrderId);
ALTER TABLE zenvaLix_OrderAmountTarget ADD FOREIGN KEY (OrderAmountTargetId) REFERENCES zenvaLix_Target (TargetId);
ALTER TABLE zenvaLix_OrderLine ADD FOREIGN KEY (OrderId) REFERENCES zenvaLix_PurchaseOrder (OrderId);
ALTER TABLE zenvaLix_OrderLine ADD FOREIGN KEY (ShipmentId) REFERENCES zenvaLix_Shipment (ShipmentId);
ALTER TABLE zenvaLix_OrderLineDiscountRelation ADD FOREIGN KEY (DiscountId) REFERENCES zenvaLix_Discount (DiscountId);
ALTER TABLE zenvaLix_OrderLineDiscountRelation ADD FOREIGN KEY (OrderLineId) REFERENCES zenvaLix_OrderLine (OrderLineId);
ALTER TABLE zenvaLix_OrderProperty ADD FOREIGN KEY (OrderId) REFERENCES zenvaLix_PurchaseOrder (OrderId);
ALTER TABLE zenvaLix_OrderProperty ADD FOREIGN KEY (OrderLineId) REFERENCES zenvaLix_OrderLine (OrderLineId);
ALTER TABLE zenvaLix_OrderStatus ADD FOREIGN KEY (NextOrderStatusId) REFERENCES zenvaLix_OrderStatus (OrderStatusId);
ALTER TABLE zenvaLix_OrderStatusAudit ADD FOREIGN KEY (NewOrderStatusId) REFERENCES zenvaLix_OrderStatus (OrderStatusId);
ALTER TABLE zenvaLix_OrderStatusAudit ADD FOREIGN KEY (OrderId) REFERENCES zenvaLix_PurchaseOrder (OrderId);
ALTER TABLE zenvaLix_Payment ADD FOREIGN KEY (OrderId) REFERENCES zenvaLix_PurchaseOrder (OrderId);
ALTER TABLE zenvaLix_Payment ADD FOREIGN KEY (PaymentMethodId) REFERENCES zenvaLix_PaymentMethod (PaymentMethodId);
ALTER TABLE zenvaLix_Payment ADD FOREIGN KEY (PaymentStatusId) REFERENCES zenvaLix_PaymentStatus (PaymentStatusId);
ALTER TABLE zenvaLix_PaymentMethod ADD FOREIGN KEY (DefinitionId) REFERENCES zenvaLix_Definition (DefinitionId);
ALTER TABLE zenvaLix_PaymentMethodCountry ADD FOREIGN KEY (CountryId) REFERENCES zenvaLix_Country (CountryId);
ALTER TABLE zenvaLix_PaymentMethodCountry ADD FOREIGN KEY (PaymentMethodId) REFERENCES zenvaLix_PaymentMethod (PaymentMethodId);
ALTER TABLE zenvaLix_PaymentMethodDescription ADD FOREIGN KEY (PaymentMethodId) REFERENCES zenvaLix_PaymentMethod (PaymentMethodId);
ALTER TABLE zenvaLix_PaymentMethodFee ADD FOREIGN KEY (PaymentMethodId) REFERENCES zenvaLix_PaymentMethod (PaymentMethodId);
ALTER TABLE zenvaLix_PaymentMethodFee ADD FOREIGN KEY (PriceGroupId) REFERENCES zenvaLix_PriceGroup (PriceGroupId);
ALTER TABLE zenvaLix_PaymentMethodProperty ADD FOREIGN KEY (DefinitionFieldId) REFERENCES zenvaLix_DefinitionField (DefinitionFieldId);
ALTER TABLE zenvaLix_PaymentMethodProperty ADD FOREIGN KEY (PaymentMethodId) REFERENCES zenvaLix_PaymentMethod (PaymentMethodId);
ALTER TABLE zenvaLix_PaymentProperty ADD FOREIGN KEY (PaymentId) REFERENCES zenvaLix_Payment (PaymentId);
ALTER TABLE zenvaLix_PercentOffOrderLinesAward ADD FOREIGN KEY (PercentOffOrderLinesAwardId) REFERENCES zenvaLix_Award (AwardId);
ALTER TABLE zenvaLix_PercentOffOrderTotalAward ADD FOREIGN KEY (PercentOffOrderTotalAwardId) REFERENCES zenvaLix_Award (AwardId);
ALTER TABLE zenvaLix_PercentOffShippingTotalAward ADD FOREIGN KEY (PercentOffShippingTotalAwardId) REFERENCES zenvaLix_Award (AwardId);
ALTER TABLE zenvaLix_Permission ADD FOREIGN KEY (RoleId) REFERENCES zenvaLix_Role (RoleId);
ALTER TABLE zenvaLix_Permission ADD FOREIGN KEY (UserId) REFERENCES zenvaLix_User (UserId);
ALTER TABLE zenvaLix_Price ADD FOREIGN KEY (PriceGroupId) REFERENCES zenvaLix_PriceGroup (PriceGroupId);
ALTER TABLE zenvaLix_PriceGroup ADD FOREIGN KEY (CurrencyId) REFERENCES zenvaLix_Currency (CurrencyId);
ALTER TABLE zenvaLix_PriceGroupPrice ADD FOREIGN KEY (PriceGroupId) REFERENCES zenvaLix_PriceGroup (PriceGroupId);
ALTER TABLE zenvaLix_PriceGroupPrice ADD FOREIGN KEY (ProductId) REFERENCES zenvaLix_Product (ProductId);
ALTER TABLE zenvaLix_PriceGroupTarget ADD FOREIGN KEY (PriceGroupTargetId) REFERENCES zenvaLix_Target (TargetId);
ALTER TABLE zenvaLix_Product ADD FOREIGN KEY (ParentProductId) REFERENCES zenvaLix_Product (ProductId);
ALTER TABLE zenvaLix_Product ADD FOREIGN KEY (ProductDefinitionId) REFERENCES zenvaLix_ProductDefinition (ProductDefinitionId);
ALTER TABLE zenvaLix_ProductCatalog ADD FOREIGN KEY (DefinitionId) REFERENCES zenvaLix_Definition (DefinitionId);
ALTER TABLE zenvaLix_ProductCatalog ADD FOREIGN KEY (PriceGroupId) REFERENCES zenvaLix_PriceGroup (PriceGroupId);
ALTER TABLE zenvaLix_ProductCatalog ADD FOREIGN KEY (ProductCatalogGroupId) REFERENCES zenvaLix_ProductCatalogGroup (ProductCatalogGroupId);
ALTER TABLE zenvaLix_ProductCatalogAccess ADD FOREIGN KEY (ProductCatalogId) REFERENCES zenvaLix_ProductCatalog (ProductCatalogId);
ALTER TABLE zenvaLix_ProductCatalogDescription ADD FOREIGN KEY (ProductCatalogId) REFERENCES zenvaLix_ProductCatalog (ProductCatalogId);
ALTER TABLE zenvaLix_ProductCatalogGroup ADD FOREIGN KEY (CurrencyId) REFERENCES zenvaLix_Currency (CurrencyId);
ALTER TABLE zenvaLix_ProductCatalogGroup ADD FOREIGN KEY (DefinitionId) REFERENCES zenvaLix_Definition (DefinitionId);
ALTER TABLE zenvaLix_ProductCatalogGroup ADD FOREIGN KEY (EmailProfileId) REFERENCES zenvaLix_EmailProfile (EmailProfileId);
ALTER TABLE zenvaLix_ProductCatalogGroup ADD FOREIGN KEY (OrderNumberId) REFERENCES zenvaLix_OrderNumberSerie (OrderNumberId);
ALTER TABLE zenvaLix_ProductCatalogGroupCampaignRelation ADD FOREIGN KEY (CampaignId) REFERENCES zenvaLix_Campaign (CampaignId);
ALTER TABLE zenvaLix_ProductCatalogGroupCampaignRelation ADD FOREIGN KEY (ProductCatalogGroupId) REFERENCES zenvaLix_ProductCatalogGroup (ProductCatalogGroupId);
ALTER TABLE zenvaLix_ProductCatalogGroupPaymentMethodMap ADD FOREIGN KEY (PaymentMethodId) REFERENCES zenvaLix_PaymentMethod (PaymentMethodId);
ALTER TABLE zenvaLix_ProductCatalogGroupPaymentMethodMap ADD FOREIGN KEY (ProductCatalogGroupId) REFERENCES zenvaLix_ProductCatalogGroup (ProductCatalogGroupId);
ALTER TABLE zenvaLix_ProductCatalogGroupShippingMethodMap ADD FOREIGN KEY (ProductCatalogGroupId) REFERENCES zenvaLix_ProductCatalogGroup (ProductCatalogGroupId);
ALTER TABLE zenvaLix_ProductCatalogGroupShippingMethodMap ADD FOREIGN KEY (ShippingMethodId) REFERENCES zenvaLix_ShippingMethod (ShippingMethodId);
ALTER TABLE zenvaLix_ProductCatalogGroupTarget ADD FOREIGN KEY (ProductCatalogGroupTargetId) REFERENCES zenvaLix_Target (TargetId);
ALTER TABLE zenvaLix_ProductCatalogPriceGroupRelation ADD FOREIGN KEY (PriceGroupId) REFERENCES zenvaLix_PriceGroup (PriceGroupId);
ALTER TABLE zenvaLix_ProductCatalogPriceGroupRelation ADD FOREIGN KEY (ProductCatalogId) REFERENCES zenvaLix_ProductCatalog (ProductCatalogId);
ALTER TABLE zenvaLix_ProductCatalogTarget ADD FOREIGN KEY (ProductCatalogTargetId) REFERENCES zenvaLix_Target (TargetId);
ALTER TABLE zenvaLix_ProductDefinitionField ADD FOREIGN KEY (DataTypeId) REFERENCES zenvaLix_DataType (DataTypeId);
ALTER TABLE zenvaLix_ProductDefinitionField ADD FOREIGN KEY (ProductDefinitionId) REFERENCES zenvaLix_ProductDefinition (ProductDefinitionId);
ALTER TABLE zenvaLix_ProductDefinitionFieldDescription ADD FOREIGN KEY (ProductDefinitionFieldId) REFERENCES zenvaLix_ProductDefinitionField (ProductDefinitionFieldId);
ALTER TABLE zenvaLix_ProductDefinitionRelation ADD FOREIGN KEY (ParentProductDefinitionId) REFERENCES zenvaLix_ProductDefinition (ProductDefinitionId);
ALTER TABLE zenvaLix_ProductDefinitionRelation ADD FOREIGN KEY (ProductDefinitionId) REFERENCES zenvaLix_ProductDefinition (ProductDefinitionId);
ALTER TABLE zenvaLix_ProductDescription ADD FOREIGN KEY (ProductId) REFERENCES zenvaLix_Product (ProductId);
ALTER TABLE zenvaLix_ProductDescriptionProperty ADD FOREIGN KEY (ProductDefinitionFieldId) REFERENCES zenvaLix_ProductDefinitionField (ProductDefinitionFieldId);
ALTER TABLE zenvaLix_ProductDescriptionProperty ADD FOREIGN KEY (ProductDescriptionId) REFERENCES zenvaLix_ProductDescription (ProductDescriptionId);
ALTER TABLE zenvaLix_ProductPrice ADD FOREIGN KEY (PriceId) REFERENCES zenvaLix_Price (PriceId);
ALTER TABLE zenvaLix_ProductPrice ADD FOREIGN KEY (ProductId) REFERENCES zenvaLix_Product (ProductId);
ALTER TABLE zenvaLix_ProductProperty ADD FOREIGN KEY (ProductDefinitionFieldId) REFERENCES zenvaLix_ProductDefinitionField (ProductDefinitionFieldId);
ALTER TABLE zenvaLix_ProductProperty ADD FOREIGN KEY (ProductId) REFERENCES zenvaLix_Product (ProductId);
ALTER TABLE zenvaLix_ProductRelation ADD FOREIGN KEY (ProductId) REFERENCES zenvaLix_Product (ProductId);
ALTER TABLE zenvaLix_ProductRelation ADD FOREIGN KEY (ProductRelationTypeId) REFERENCES zenvaLix_ProductRelationType (ProductRelationTypeId);
ALTER TABLE zenvaLix_ProductRelation ADD FOREIGN KEY (RelatedProductId) REFERENCES zenvaLix_Product (ProductId);
ALTER TABLE zenvaLix_ProductReview ADD FOREIGN KEY (CustomerId) REFERENCES zenvaLix_Customer (CustomerId);
ALTER TABLE zenvaLix_ProductReview ADD FOREIGN KEY (ProductCatalogGroupId) REFERENCES zenvaLix_ProductCatalogGroup (ProductCatalogGroupId);
ALTER TABLE zenvaLix_ProductReview ADD FOREIGN KEY (ProductId) REFERENCES zenvaLix_Product (ProductId);
ALTER TABLE zenvaLix_ProductReview ADD FOREIGN KEY (ProductReviewStatusId) REFERENCES zenvaLix_ProductReviewStatus (ProductReviewStatusId);
ALTER TABLE zenvaLix_ProductReviewComment ADD FOREIGN KEY (CustomerId) REFERENCES zenvaLix_Customer (CustomerId);
ALTER TABLE zenvaLix_ProductReviewComment ADD FOREIGN KEY (ProductReviewId) REFERENCES zenvaLix_ProductReview (ProductReviewId);
ALTER TABLE zenvaLix_ProductReviewComment ADD FOREIGN KEY (ProductReviewStatusId) REFERENCES zenvaLix_ProductReviewStatus (ProductReviewStatusId);
ALTER TABLE zenvaLix_ProductTarget ADD FOREIGN KEY (ProductTargetId) REFERENCES zenvaLix_Target (TargetId);
ALTER TABLE zenvaLix_PurchaseOrder ADD FOREIGN KEY (BillingAddressId) REFERENCES zenvaLix_OrderAddress (OrderAddressId);
ALTER TABLE zenvaLix_PurchaseOrder ADD FOREIGN KEY (CurrencyId) REFERENCES zenvaLix_Currency (CurrencyId);
ALTER TABLE zenvaLix_PurchaseOrder ADD FOREIGN KEY (CustomerId) REFERENCES zenvaLix_Customer (CustomerId);
ALTER TABLE zenvaLix_PurchaseOrder ADD FOREIGN KEY (OrderStatusId) REFERENCES zenvaLix_OrderStatus (OrderStatusId);
ALTER TABLE zenvaLix_PurchaseOrder ADD FOREIGN KEY (ProductCatalogGroupId) REFERENCES zenvaLix_ProductCatalogGroup (ProductCatalogGroupId);
ALTER TABLE zenvaLix_QuantityTarget ADD FOREIGN KEY (QuantityTargetId) REFERENCES zenvaLix_Target (TargetId);
ALTER TABLE zenvaLix_Role ADD FOREIGN KEY (ParentRoleId) REFERENCES zenvaLix_Role (RoleId);
ALTER TABLE zenvaLix_Role ADD FOREIGN KEY (PriceGroupId) REFERENCES zenvaLix_PriceGroup (PriceGroupId);
ALTER TABLE zenvaLix_Role ADD FOREIGN KEY (ProductCatalogGroupId) REFERENCES zenvaLix_ProductCatalogGroup (ProductCatalogGroupId);
ALTER TABLE zenvaLix_Role ADD FOREIGN KEY (ProductCatalogId) REFERENCES zenvaLix_ProductCatalog (ProductCatalogId);
ALTER TABLE zenvaLix_Shipment ADD FOREIGN KEY (OrderId) REFERENCES zenvaLix_PurchaseOrder (OrderId);
ALTER TABLE zenvaLix_Shipment ADD FOREIGN KEY (ShipmentAddressId) REFERENCES zenvaLix_OrderAddress (OrderAddressId);
ALTER TABLE zenvaLix_Shipment ADD FOREIGN KEY (ShippingMethodId) REFERENCES zenvaLix_ShippingMethod (ShippingMethodId);
ALTER TABLE zenvaLix_ShipmentDiscountRelation ADD FOREIGN KEY (DiscountId) REFERENCES zenvaLix_Discount (DiscountId);
ALTER TABLE zenvaLix_ShipmentDiscountRelation ADD FOREIGN KEY (ShipmentId) REFERENCES zenvaLix_Shipment (ShipmentId);
ALTER TABLE zenvaLix_ShippingMethod ADD FOREIGN KEY (PaymentMethodId) REFERENCES zenvaLix_PaymentMethod (PaymentMethodId);
ALTER TABLE zenvaLix_ShippingMethodCountry ADD FOREIGN KEY (CountryId) REFERENCES zenvaLix_Country (CountryId);
ALTER TABLE zenvaLix_ShippingMethodCountry ADD FOREIGN KEY (ShippingMethodId) REFERENCES zenvaLix_ShippingMethod (ShippingMethodId);
ALTER TABLE zenvaLix_ShippingMethodDescription ADD FOREIGN KEY (ShippingMethodId) REFERENCES zenvaLix_ShippingMethod (ShippingMethodId);
ALTER TABLE zenvaLix_ShippingMethodPaymentMethods ADD FOREIGN KEY (PaymentMethodId) REFERENCES zenvaLix_PaymentMethod (PaymentMethodId);
ALTER TABLE zenvaLix_ShippingMethodPaymentMethods ADD FOREIGN KEY (ShippingMethodId) REFERENCES zenvaLix_ShippingMethod (ShippingMethodId);
ALTER TABLE zenvaLix_ShippingMethodPrice ADD FOREIGN KEY (PriceGroupId) REFERENCES zenvaLix_PriceGroup (PriceGroupId);
ALTER TABLE zenvaLix_ShippingMethodPrice ADD FOREIGN KEY (ShippingMethodId) REFERENCES zenvaLix_ShippingMethod (ShippingMethodId);
ALTER TABLE zenvaLix_ShippingMethodsTarget ADD FOREIGN KEY (ShippingMethodsTargetId) REFERENCES zenvaLix_Target (TargetId);
ALTER TABLE zenvaLix_Target ADD FOREIGN KEY (CampaignItemId) REFERENCES zenvaLix_CampaignItem (CampaignItemId);
ALTER TABLE zenvaLix_UserGroupPermission ADD FOREIGN KEY (RoleId) REFERENCES zenvaLix_Role (RoleId);
ALTER TABLE zenvaLix_UserGroupPermission ADD FOREIGN KEY (UserGroupId) REFERENCES zenvaLix_UserGroup (UserGroupId);
ALTER TABLE zenvaLix_UserWidgetSetting ADD FOREIGN KEY (UserId) REFERENCES zenvaLix_User (UserId);
ALTER TABLE zenvaLix_UserWidgetSettingProperty ADD FOREIGN KEY (UserWidgetSettingId) REFERENCES zenvaLix_UserWidgetSetting (UserWidgetSettingId);
ALTER TABLE zenvaLix_VoucherCode ADD FOREIGN KEY (TargetId) REFERENCES zenvaLix_VoucherTarget (VoucherTargetId);
ALTER TABLE zenvaLix_VoucherTarget ADD FOREIGN KEY (VoucherTargetId) REFERENCES zenvaLix_Target (TargetId);
ALTER TABLE zenvaLix_OrderStatusDescription ADD FOREIGN KEY (OrderStatusId) REFERENCES zenvaLix_OrderStatus (OrderStatusId);

-- Rows the program needs to start.
INSERT INTO zenvaLix_SystemVersion (SchemaVersion, AssemblyVersion) VALUES (1, '1.0.0.0');

-- The order and payment statuses the code reads by their codes (OrderStatusCode, PaymentStatusCode);
-- an order moved to a status runs the status's pipeline.
INSERT INTO zenvaLix_OrderStatus (OrderStatusId, Name, Sort, IncludeInAuditTrail, Pipeline, Guid) VALUES
    (1, 'Basket', 1, 0, NULL, UUID()),
    (2, 'New order', 2, 1, NULL, UUID()),
    (3, 'Completed order', 3, 1, 'ToCompleted', UUID()),
    (5, 'Invoiced', 5, 1, NULL, UUID()),
    (6, 'Paid', 6, 1, NULL, UUID()),
    (7, 'Cancelled', 7, 1, 'ToCancelled', UUID()),
    (1000000, 'Requires attention', 8, 1, NULL, UUID()),
    (1000001, 'Manually cancelled', 9, 1, NULL, UUID()),
    (1000002, 'Processing', 10, 1, NULL, UUID());
INSERT INTO zenvaLix_PaymentStatus (PaymentStatusId, Name, Guid) VALUES
    (1, 'New', UUID()),
    (2, 'External pending', UUID()),
    (10000001, 'Pending authorization', UUID()),
    (10000002, 'Authorized', UUID()),
    (10000003, 'Acquired', UUID()),
    (10000004, 'Cancelled', UUID()),
    (10000005, 'Refunded', UUID()),
    (10000008, 'Declined', UUID()),
    (10000009, 'Acquire failed', UUID());

-- The product review statuses, by their codes (ProductReviewStatusCode) and the names the reviews look them up by.
INSERT INTO zenvaLix_ProductReviewStatus (ProductReviewStatusId, Name, Deleted, Guid) VALUES
    (1000, 'New', 0, UUID()),
    (2000, 'Approved', 0, UUID()),
    (3000, 'Unapproved', 0, UUID()),
    (4000, 'ReportedAsAbuse', 0, UUID());

-- The back office's pages (by the last two parts of their class names, e.g. storesstartpage_aspx) with the tab they open
-- on, and their tabs: the control each tab loads, relative to the page, and the key of its title in the Tabs resource.
INSERT INTO zenvaLix_AdminPage (FullName, ActiveTab, Guid) VALUES
    ('startpage_aspx', 'StartPageWidgets.ascx', UUID()),
    ('storesstartpage_aspx', 'StoresStartPageWidgets.ascx', UUID());
INSERT INTO zenvaLix_AdminTab (VirtualPath, SortOrder, MultiLingual, ResouceKey, HasSaveButton, HasDeleteButton, Enabled, Guid, AdminPageId)
    SELECT 'StartPageWidgets.ascx', 1, 0, 'Overview', 0, 0, 1, UUID(), AdminPageId FROM zenvaLix_AdminPage WHERE FullName = 'startpage_aspx';
INSERT INTO zenvaLix_AdminTab (VirtualPath, SortOrder, MultiLingual, ResouceKey, HasSaveButton, HasDeleteButton, Enabled, Guid, AdminPageId)
    SELECT 'StoresStartPageWidgets.ascx', 1, 0, 'Overview', 0, 0, 1, UUID(), AdminPageId FROM zenvaLix_AdminPage WHERE FullName = 'storesstartpage_aspx';

-- The Catalog screens' pages and tabs (a multilingual tab is shown once for each language, titled by it).
INSERT INTO zenvaLix_AdminPage (FullName, ActiveTab, Guid) VALUES
    ('editproductcataloggroup_aspx', 'EditProductCatalogGroup.ascx', UUID()),
    ('editproductcatalog_aspx', 'EditProductCatalogBaseProperties.ascx', UUID()),
    ('editcategory_aspx', 'EditCategoryBaseProperties.ascx', UUID()),
    ('editproduct_aspx', 'EditProductBaseProperties.ascx', UUID()),
    ('searchproduct_aspx', 'SearchProducts.ascx', UUID()),
    ('editvariantdescription_aspx', '../EditProductDescription.ascx', UUID());
INSERT INTO zenvaLix_AdminTab (VirtualPath, SortOrder, MultiLingual, ResouceKey, HasSaveButton, HasDeleteButton, Enabled, Guid, AdminPageId)
    SELECT t.VirtualPath, t.SortOrder, t.MultiLingual, t.ResouceKey, t.HasSaveButton, t.HasDeleteButton, 1, UUID(), p.AdminPageId
    FROM zenvaLix_AdminPage p JOIN (
        SELECT 'editproductcataloggroup_aspx' Page, 'EditProductCatalogGroup.ascx' VirtualPath, 1 SortOrder, 0 MultiLingual, 'Common' ResouceKey, 1 HasSaveButton, 0 HasDeleteButton
        UNION ALL SELECT 'editproductcataloggroup_aspx', 'ProductCatalogGroupDescription.ascx', 2, 1, 'Content', 1, 0
        UNION ALL SELECT 'editproductcataloggroup_aspx', 'EditProductReviewGroup.ascx', 3, 0, 'PendingReviews', 0, 0
        UNION ALL SELECT 'editproductcatalog_aspx', 'EditProductCatalogBaseProperties.ascx', 1, 0, 'Common', 1, 0
        UNION ALL SELECT 'editproductcatalog_aspx', 'EditProductCatalogDescription.ascx', 2, 1, 'Content', 1, 0
        UNION ALL SELECT 'editproductcatalog_aspx', 'EditProductCatalogAccess.ascx', 3, 0, 'Access', 1, 0
        UNION ALL SELECT 'editcategory_aspx', 'EditCategoryBaseProperties.ascx', 1, 0, 'Common', 1, 0
        UNION ALL SELECT 'editcategory_aspx', 'EditCategoryDescription.ascx', 2, 1, 'Content', 1, 0
        UNION ALL SELECT 'editcategory_aspx', 'EditCategoryMedia.ascx', 3, 0, 'Media', 1, 0
        UNION ALL SELECT 'editcategory_aspx', 'EditCategoryProducts.ascx', 4, 0, 'Products', 0, 0
        UNION ALL SELECT 'editproduct_aspx', 'EditProductBaseProperties.ascx', 1, 0, 'Common', 1, 1
        UNION ALL SELECT 'editproduct_aspx', 'EditProductDescription.ascx', 2, 1, 'Content', 1, 0
        UNION ALL SELECT 'editproduct_aspx', 'EditProductPricing.ascx', 3, 0, 'Pricing', 1, 0
        UNION ALL SELECT 'editproduct_aspx', 'EditProductVariants.ascx', 4, 0, 'Variants', 1, 0
        UNION ALL SELECT 'editproduct_aspx', 'EditProductRelations.ascx', 5, 0, 'Relations', 0, 0
        UNION ALL SELECT 'editproduct_aspx', 'EditProductCatalogs.ascx', 6, 0, 'Catalogs', 1, 0
        UNION ALL SELECT 'editproduct_aspx', 'EditProductMedia.ascx', 8, 0, 'Media', 1, 0
        UNION ALL SELECT 'editproduct_aspx', 'EditProductReview.ascx', 9, 0, 'Reviews', 0, 0
        UNION ALL SELECT 'searchproduct_aspx', 'SearchProducts.ascx', 1, 0, 'Search', 0, 0
        UNION ALL SELECT 'editvariantdescription_aspx', '../EditProductDescription.ascx', 1, 1, 'Content', 1, 0
    ) t ON t.Page = p.FullName;

-- The Marketing and Orders screens' pages and tabs.
INSERT INTO zenvaLix_AdminPage (FullName, ActiveTab, Guid) VALUES
    ('marketingstartpage_aspx', 'MarketingStartPageWidgets.ascx', UUID()),
    ('editcampaign_aspx', 'EditCampaignOverview.ascx', UUID()),
    ('editcampaignitem_aspx', 'EditCampaignItemOverview.ascx', UUID()),
    ('ordersstartpage_aspx', 'OrdersStartPageWidgets.ascx', UUID()),
    ('search_aspx', 'SearchOrders.ascx', UUID()),
    ('editorder_aspx', 'EditOrderOverview.ascx', UUID()),
    ('viewordergroup_aspx', 'ViewOrderGroupOrders.ascx', UUID());
INSERT INTO zenvaLix_AdminTab (VirtualPath, SortOrder, MultiLingual, ResouceKey, HasSaveButton, HasDeleteButton, Enabled, Guid, AdminPageId)
    SELECT t.VirtualPath, t.SortOrder, t.MultiLingual, t.ResouceKey, t.HasSaveButton, t.HasDeleteButton, 1, UUID(), p.AdminPageId
    FROM zenvaLix_AdminPage p JOIN (
        SELECT 'marketingstartpage_aspx' Page, 'MarketingStartPageWidgets.ascx' VirtualPath, 1 SortOrder, 0 MultiLingual, 'Overview' ResouceKey, 0 HasSaveButton, 0 HasDeleteButton
        UNION ALL SELECT 'editcampaign_aspx', 'EditCampaignOverview.ascx', 1, 0, 'Common', 1, 0
        UNION ALL SELECT 'editcampaignitem_aspx', 'EditCampaignItemOverview.ascx', 1, 0, 'Common', 1, 0
        UNION ALL SELECT 'editcampaignitem_aspx', 'EditCampaignItemAd.ascx', 2, 0, 'Ad', 1, 0
        UNION ALL SELECT 'editcampaignitem_aspx', 'EditCampaignItemMultilingualAd.ascx', 3, 1, 'Ad', 1, 0
        UNION ALL SELECT 'ordersstartpage_aspx', 'OrdersStartPageWidgets.ascx', 1, 0, 'Overview', 0, 0
        UNION ALL SELECT 'search_aspx', 'SearchOrders.ascx', 1, 0, 'Search', 0, 0
        UNION ALL SELECT 'editorder_aspx', 'EditOrderOverview.ascx', 1, 0, 'Overview', 1, 0
        UNION ALL SELECT 'editorder_aspx', 'EditOrderDiscounts.ascx', 2, 0, 'Discounts', 1, 0
        UNION ALL SELECT 'editorder_aspx', 'EditOrderShipments.ascx', 3, 0, 'Shipping', 1, 0
        UNION ALL SELECT 'editorder_aspx', 'EditOrderPayments.ascx', 4, 0, 'Payments', 0, 0
        UNION ALL SELECT 'editorder_aspx', 'EditOrderAudit.ascx', 5, 0, 'Audit', 0, 0
        UNION ALL SELECT 'viewordergroup_aspx', 'ViewOrderGroupOrders.ascx', 1, 0, 'Overview', 0, 0
    ) t ON t.Page = p.FullName;

-- The targets and awards a promotion can hold, each with the control that edits it (relative to the campaign item page).
INSERT INTO zenvaLix_EntityUi (Type, VirtualPathUi, SortOrder, Guid) VALUES
    ('ZenvaLix.EntitiesV2.ProductTarget, ZenvaLix', 'Targets/ProductUi.ascx', 1, UUID()),
    ('ZenvaLix.EntitiesV2.CategoryTarget, ZenvaLix', 'Targets/CategoryUi.ascx', 2, UUID()),
    ('ZenvaLix.EntitiesV2.ProductCatalogTarget, ZenvaLix', 'Targets/ProductCatalogUi.ascx', 3, UUID()),
    ('ZenvaLix.EntitiesV2.ProductCatalogGroupTarget, ZenvaLix', 'Targets/ProductCatalogGroupUi.ascx', 4, UUID()),
    ('ZenvaLix.EntitiesV2.VoucherTarget, ZenvaLix', 'Targets/VoucherUi.ascx', 5, UUID()),
    ('ZenvaLix.EntitiesV2.OrderAmountTarget, ZenvaLix', 'Targets/OrderAmountUi.ascx', 6, UUID()),
    ('ZenvaLix.EntitiesV2.QuantityTarget, ZenvaLix', 'Targets/QuantityUi.ascx', 7, UUID()),
    ('ZenvaLix.EntitiesV2.PriceGroupTarget, ZenvaLix', 'Targets/PriceGroupUi.ascx', 8, UUID()),
    ('ZenvaLix.EntitiesV2.ShippingMethodsTarget, ZenvaLix', 'Targets/ShippingMethodsUi.ascx', 9, UUID()),
    ('ZenvaLix.EntitiesV2.DynamicOrderPropertyTarget, ZenvaLix', 'Targets/DynamicOrderPropertyUi.ascx', 10, UUID()),
    ('ZenvaLix.EntitiesV2.AmountOffOrderTotalAward, ZenvaLix', 'Awards/AmountOffOrderTotalUi.ascx', 11, UUID()),
    ('ZenvaLix.EntitiesV2.AmountOffOrderLinesAward, ZenvaLix', 'Awards/AmountOffOrderLinesUi.ascx', 12, UUID()),
    ('ZenvaLix.EntitiesV2.AmountOffUnitAward, ZenvaLix', 'Awards/AmountOffUnitUi.ascx', 13, UUID()),
    ('ZenvaLix.EntitiesV2.PercentOffOrderTotalAward, ZenvaLix', 'Awards/PercentOffOrderTotalUi.ascx', 14, UUID()),
    ('ZenvaLix.EntitiesV2.PercentOffOrderLinesAward, ZenvaLix', 'Awards/PercentOffOrderLinesUi.ascx', 15, UUID()),
    ('ZenvaLix.EntitiesV2.PercentOffShippingTotalAward, ZenvaLix', 'Awards/PercentOffShippingTotalUi.ascx', 16, UUID()),
    ('ZenvaLix.EntitiesV2.DiscountSpecificOrderLineAward, ZenvaLix', 'Awards/DiscountSpecificOrderLineUi.ascx', 17, UUID()),
    ('ZenvaLix.EntitiesV2.FreeGiftAward, ZenvaLix', 'Awards/FreeGiftAwardUi.ascx', 18, UUID());
INSERT INTO zenvaLix_EntityUiDescription (CultureCode, DisplayName, Guid, EntityUiId)
    SELECT 'en-US', t.DisplayName, UUID(), e.EntityUiId
    FROM zenvaLix_EntityUi e JOIN (
        SELECT 'ProductUi' Ui, 'Product' DisplayName
        UNION ALL SELECT 'CategoryUi', 'Category'
        UNION ALL SELECT 'ProductCatalogUi', 'Catalog'
        UNION ALL SELECT 'ProductCatalogGroupUi', 'Store'
        UNION ALL SELECT 'VoucherUi', 'Voucher code'
        UNION ALL SELECT 'OrderAmountUi', 'Order amount'
        UNION ALL SELECT 'QuantityUi', 'Quantity'
        UNION ALL SELECT 'PriceGroupUi', 'Price group'
        UNION ALL SELECT 'ShippingMethodsUi', 'Shipping method'
        UNION ALL SELECT 'DynamicOrderPropertyUi', 'Order property'
        UNION ALL SELECT 'AmountOffOrderTotalUi', 'Amount off the order total'
        UNION ALL SELECT 'AmountOffOrderLinesUi', 'Amount off order lines'
        UNION ALL SELECT 'AmountOffUnitUi', 'Amount off unit'
        UNION ALL SELECT 'PercentOffOrderTotalUi', 'Percent off the order total'
        UNION ALL SELECT 'PercentOffOrderLinesUi', 'Percent off order lines'
        UNION ALL SELECT 'PercentOffShippingTotalUi', 'Percent off shipping'
        UNION ALL SELECT 'DiscountSpecificOrderLineUi', 'Discount on a product'
        UNION ALL SELECT 'FreeGiftAwardUi', 'Free gift'
    ) t ON e.VirtualPathUi LIKE CONCAT('%/', t.Ui, '.ascx');

-- Campaign items take their properties from a campaign item definition (Constants.Definitions.DefinitionTypes.CampaignItem).
INSERT INTO zenvaLix_DefinitionType (DefinitionTypeId, Name, SortOrder, Deleted, Guid) VALUES (2, 'Campaign Item Definitions', 2, 0, UUID());
INSERT INTO zenvaLix_Definition (Name, Description, Deleted, SortOrder, BuiltIn, Guid, DefinitionTypeId) VALUES ('Default Campaign Item', '', 0, 1, 1, UUID(), 2);

-- The order group screen picks its period with the editor of the built-in DateTime data type.
INSERT INTO zenvaLix_DataType (BuiltIn, DefinitionName, Deleted, Nullable, TypeName, ValidationExpression, Guid)
    SELECT 1, 'DateTime', 0, 1, 'DateTime', '', UUID() FROM DUAL WHERE NOT EXISTS (SELECT 1 FROM zenvaLix_DataType WHERE DefinitionName = 'DateTime');

-- The orders section of the tree lists the statuses shown in the menu with their orders; the order screens move an order
-- to the next status or to one that is always available, and edit it while its status allows it.
UPDATE zenvaLix_OrderStatus SET RenderInMenu = 1, RenderChildren = 1, AllowUpdate = 1, AlwaysAvailable = 0, AllowOrderEdit = 0 WHERE OrderStatusId <> 1;
UPDATE zenvaLix_OrderStatus SET RenderInMenu = 0, RenderChildren = 0, AllowUpdate = 0, AlwaysAvailable = 0, AllowOrderEdit = 0 WHERE OrderStatusId = 1;
UPDATE zenvaLix_OrderStatus SET AllowOrderEdit = 1, NextOrderStatusId = 3 WHERE OrderStatusId = 2;
UPDATE zenvaLix_OrderStatus SET NextOrderStatusId = 5 WHERE OrderStatusId = 3;
UPDATE zenvaLix_OrderStatus SET NextOrderStatusId = 6 WHERE OrderStatusId = 5;
UPDATE zenvaLix_OrderStatus SET AllowOrderEdit = 1, AlwaysAvailable = 1 WHERE OrderStatusId = 1000000;
UPDATE zenvaLix_OrderStatus SET AllowUpdate = 0, AlwaysAvailable = 1 WHERE OrderStatusId IN (7, 1000001);

-- The Settings, Security, Apps and Analytics screens' pages and tabs; the apps pages' tabs come from the page
-- builder (Presentation.config), the data type value and definition screens build on the host's tab view and are named
-- by their full class names.
INSERT INTO zenvaLix_AdminPage (FullName, ActiveTab, Guid) VALUES
    ('editcountry_aspx', 'EditCountryBaseProperties.ascx', UUID()),
    ('editcurrency_aspx', 'EditCurrencyBaseProperties.ascx', UUID()),
    ('editordernumberserie_aspx', 'EditOrderNumberSerieBaseProperties.ascx', UUID()),
    ('editpaymentmethod_aspx', 'EditPaymentMethodBaseProperties.ascx', UUID()),
    ('editshippingmethod_aspx', 'EditShippingMethodBaseProperties.ascx', UUID()),
    ('editemailprofile_aspx', 'EditEmailProfileBaseProperties.ascx', UUID()),
    ('editemailtype_aspx', 'EditEmailTypeBaseProperties.ascx', UUID()),
    ('editemailprofiletype_aspx', 'EditEmailProfileTypeInformation.ascx', UUID()),
    ('editpricegroup_aspx', 'EditPriceGroupBaseProperties.ascx', UUID()),
    ('editproductrelationtype_aspx', 'EditProductRelationTypeBaseProperties.ascx', UUID()),
    ('editdatatype_aspx', 'EditDataTypeBaseProperties.ascx', UUID()),
    ('ASP.umbraco_zenvalix_settings_definitions_editdatatypeenum_aspx', 'EditDataTypeEnumDescription.ascx', UUID()),
    ('ASP.umbraco_zenvalix_settings_definitions_editdefinition_aspx', 'EditDefinitionBaseProperties.ascx', UUID()),
    ('editdefinitionfield_aspx', 'EditDefinitionFieldBaseProperties.ascx', UUID()),
    ('editproductdefinition_aspx', 'EditProductDefinitionBaseProperties.ascx', UUID()),
    ('editproductdefinitionfield_aspx', 'EditProductDefinitionFieldBaseProperties.ascx', UUID()),
    ('editdefinitionsoverview_aspx', 'EditDefinitionsOverview.ascx', UUID()),
    ('settingsstartpage_aspx', 'SettingsStartPageWidgets.ascx', UUID()),
    ('searchsettings_aspx', 'IndexFromScratch.ascx', UUID()),
    ('edituseraccess_aspx', 'EditUserRoles.ascx', UUID()),
    ('editusergroupaccess_aspx', 'EditUserGroupRoles.ascx', UUID()),
    ('installedappspage_aspx', 'InstalledApps.ascx', UUID()),
    ('installapppage_aspx', 'InstallApp.ascx', UUID()),
    ('analyticsstartpage_aspx', 'AnalyticsStartPageWidgets.ascx', UUID()),
    ('orderanalytics_aspx', 'SalesTotals.ascx', UUID()),
    ('productanalytics_aspx', 'ProductTop10.ascx', UUID()),
    ('error_aspx', 'ErrorDescription.ascx', UUID());
INSERT INTO zenvaLix_AdminTab (VirtualPath, SortOrder, MultiLingual, ResouceKey, HasSaveButton, HasDeleteButton, Enabled, Guid, AdminPageId)
    SELECT t.VirtualPath, t.SortOrder, t.MultiLingual, t.ResouceKey, t.HasSaveButton, 0, 1, UUID(), p.AdminPageId
    FROM zenvaLix_AdminPage p JOIN (
        SELECT 'editcountry_aspx' Page, 'EditCountryBaseProperties.ascx' VirtualPath, 1 SortOrder, 0 MultiLingual, 'Common' ResouceKey, 1 HasSaveButton
        UNION ALL SELECT 'editcurrency_aspx', 'EditCurrencyBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editordernumberserie_aspx', 'EditOrderNumberSerieBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editpaymentmethod_aspx', 'EditPaymentMethodBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editpaymentmethod_aspx', 'EditPaymentMethodDescription.ascx', 2, 1, 'Content', 1
        UNION ALL SELECT 'editpaymentmethod_aspx', 'EditPaymentMethodPricing.ascx', 3, 0, 'Pricing', 1
        UNION ALL SELECT 'editpaymentmethod_aspx', 'EditPaymentMethodAvailability.ascx', 4, 0, 'Availability', 1
        UNION ALL SELECT 'editshippingmethod_aspx', 'EditShippingMethodBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editshippingmethod_aspx', 'EditShippingMethodDescription.ascx', 2, 1, 'Content', 1
        UNION ALL SELECT 'editshippingmethod_aspx', 'EditShippingMethodPrices.ascx', 3, 0, 'Pricing', 1
        UNION ALL SELECT 'editshippingmethod_aspx', 'EditShippingMethodAvailability.ascx', 4, 0, 'Availability', 1
        UNION ALL SELECT 'editemailprofile_aspx', 'EditEmailProfileBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editemailtype_aspx', 'EditEmailTypeBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editemailprofiletype_aspx', 'EditEmailProfileTypeInformation.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editemailprofiletype_aspx', 'EditEmailProfileContent.ascx', 2, 1, 'Content', 1
        UNION ALL SELECT 'editpricegroup_aspx', 'EditPriceGroupBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editproductrelationtype_aspx', 'EditProductRelationTypeBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editdatatype_aspx', 'EditDataTypeBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editdatatype_aspx', 'EditDataTypeMultiLingualProperties.ascx', 2, 1, 'Content', 1
        UNION ALL SELECT 'ASP.umbraco_zenvalix_settings_definitions_editdatatypeenum_aspx', 'EditDataTypeEnumDescription.ascx', 1, 1, 'Content', 1
        UNION ALL SELECT 'ASP.umbraco_zenvalix_settings_definitions_editdefinition_aspx', 'EditDefinitionBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editdefinitionfield_aspx', 'EditDefinitionFieldBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editdefinitionfield_aspx', 'EditDefinitionFieldDescription.ascx', 2, 1, 'Content', 1
        UNION ALL SELECT 'editproductdefinition_aspx', 'EditProductDefinitionBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editproductdefinitionfield_aspx', 'EditProductDefinitionFieldBaseProperties.ascx', 1, 0, 'Common', 1
        UNION ALL SELECT 'editproductdefinitionfield_aspx', 'EditProductDefinitionFieldDescription.ascx', 2, 1, 'Content', 1
        UNION ALL SELECT 'editdefinitionsoverview_aspx', 'EditDefinitionsOverview.ascx', 1, 0, 'Overview', 0
        UNION ALL SELECT 'settingsstartpage_aspx', 'SettingsStartPageWidgets.ascx', 1, 0, 'Overview', 0
        UNION ALL SELECT 'searchsettings_aspx', 'IndexFromScratch.ascx', 1, 0, 'Search', 0
        UNION ALL SELECT 'edituseraccess_aspx', 'EditUserRoles.ascx', 1, 0, 'Access', 1
        UNION ALL SELECT 'editusergroupaccess_aspx', 'EditUserGroupRoles.ascx', 1, 0, 'Access', 1
        UNION ALL SELECT 'analyticsstartpage_aspx', 'AnalyticsStartPageWidgets.ascx', 1, 0, 'Overview', 0
        UNION ALL SELECT 'orderanalytics_aspx', 'SalesTotals.ascx', 1, 0, 'SalesTotals', 0
        UNION ALL SELECT 'productanalytics_aspx', 'ProductTop10.ascx', 1, 0, 'ProductTop10', 0
        UNION ALL SELECT 'error_aspx', 'ErrorDescription.ascx', 1, 0, 'Error', 0
    ) t ON t.Page = p.FullName;

-- The BelvoTra reports' pages (umbraco/zenvalix/belvotra) and their tabs, each a report control named by itself.
INSERT INTO zenvaLix_AdminPage (FullName, ActiveTab, Guid) VALUES
    ('belvotra_aspx', 'BelvoTra.ascx', UUID()),
    ('customers_aspx', 'Customers_NewCustomers.ascx', UUID()),
    ('products_aspx', 'Products_BestSellers.ascx', UUID()),
    ('purchaseorders_aspx', 'PurchaseOrders_ByDate.ascx', UUID()),
    ('shoppingcart_aspx', 'ShoppingCart_LeftInCart.ascx', UUID());
INSERT INTO zenvaLix_AdminTab (VirtualPath, SortOrder, MultiLingual, ResouceKey, HasSaveButton, HasDeleteButton, Enabled, Guid, AdminPageId)
    SELECT t.VirtualPath, t.SortOrder, 0, t.ResouceKey, 0, 0, 1, UUID(), p.AdminPageId
    FROM zenvaLix_AdminPage p JOIN (
        SELECT 'belvotra_aspx' Page, 'BelvoTra.ascx' VirtualPath, 1 SortOrder, 'BelvoTra' ResouceKey
        UNION ALL SELECT 'customers_aspx', 'Customers_NewCustomers.ascx', 1, 'NewCustomers'
        UNION ALL SELECT 'customers_aspx', 'Customers_CountByCustomer.ascx', 2, 'CountByCustomer'
        UNION ALL SELECT 'customers_aspx', 'Customers_ValueByCustomer.ascx', 3, 'ValueByCustomer'
        UNION ALL SELECT 'products_aspx', 'Products_BestSellers.ascx', 1, 'BestSellers'
        UNION ALL SELECT 'products_aspx', 'Products_LowStock.ascx', 2, 'LowStock'
        UNION ALL SELECT 'purchaseorders_aspx', 'PurchaseOrders_ByDate.ascx', 1, 'ByDate'
        UNION ALL SELECT 'purchaseorders_aspx', 'PurchaseOrders_ByStatus.ascx', 2, 'ByStatus'
        UNION ALL SELECT 'purchaseorders_aspx', 'PurchaseOrders_BySku.ascx', 3, 'BySku'
        UNION ALL SELECT 'shoppingcart_aspx', 'ShoppingCart_LeftInCart.ascx', 1, 'LeftInCart'
        UNION ALL SELECT 'shoppingcart_aspx', 'ShoppingCart_BySku.ascx', 2, 'BySku'
    ) t ON t.Page = p.FullName;

-- The kinds of definitions (Constants.Definitions: the category definitions are type 1, the payment method definitions
-- type 4, the product catalogs' type 7), and the data types the definitions' fields are of: the built-in ones, each with
-- the editor its name gives (a definition of the "Data Types" kind, under the base data type definition).
INSERT INTO zenvaLix_DefinitionType (DefinitionTypeId, Name, SortOrder, Deleted, Guid) VALUES
    (1, 'Category Definitions', 1, 0, UUID()),
    (3, 'Data Types', 3, 0, UUID()),
    (4, 'PaymentMethod Definitions', 4, 0, UUID()),
    (5, 'Product Catalog Groups', 5, 0, UUID()),
    (6, 'Definitions', 6, 0, UUID()),
    (7, 'Product Catalogs', 7, 0, UUID());
-- The built-in definitions that new stores, catalogs and categories take, by the Guids the Catalog screens know them by.
INSERT INTO zenvaLix_Definition (Name, Description, Deleted, SortOrder, BuiltIn, Guid, DefinitionTypeId) VALUES
    ('Default Category Definition', '', 0, 0, 1, 'A75D9F0D-B839-43CA-8E37-235BE2982256', 1),
    ('Default Product Catalog Group Definition', '', 0, 0, 1, '36EE1BBB-251A-4F84-8446-099D8A757E70', 5),
    ('Default Product Catalog Definition', '', 0, 0, 1, 'B274DFEC-51BE-48BB-B11E-CF43FA103B90', 7);
INSERT INTO zenvaLix_Definition (Name, Description, Deleted, SortOrder, BuiltIn, Guid, DefinitionTypeId) VALUES
    ('Data Type', '', 0, 0, 1, '28877FD4-A790-47A5-9D85-8A08BB8C46FC', 3);
INSERT INTO zenvaLix_Definition (Name, Description, Deleted, SortOrder, BuiltIn, Guid, DefinitionTypeId)
    SELECT t.Name, '', 0, t.SortOrder, 1, UUID(), 3 FROM (
        SELECT 'ShortText' Name, 1 SortOrder UNION ALL SELECT 'LongText', 2 UNION ALL SELECT 'RichText', 3 UNION ALL SELECT 'Number', 4
        UNION ALL SELECT 'Boolean', 5 UNION ALL SELECT 'Enum', 6 UNION ALL SELECT 'Media', 7 UNION ALL SELECT 'Content', 8
        UNION ALL SELECT 'Date', 9 UNION ALL SELECT 'DateTime', 10 UNION ALL SELECT 'EmailContent', 11) t;
INSERT INTO zenvaLix_DefinitionRelation (DefinitionId, ParentDefinitionId, SortOrder, Guid)
    SELECT d.DefinitionId, b.DefinitionId, 0, UUID() FROM zenvaLix_Definition d JOIN zenvaLix_Definition b ON b.Name = 'Data Type'
    WHERE d.DefinitionTypeId = 3 AND d.DefinitionId <> b.DefinitionId;
INSERT INTO zenvaLix_DataType (BuiltIn, DefinitionName, Deleted, Nullable, TypeName, ValidationExpression, Guid)
    SELECT 1, t.Name, 0, 1, t.Name, '', UUID() FROM (
        SELECT 'ShortText' Name UNION ALL SELECT 'LongText' UNION ALL SELECT 'RichText' UNION ALL SELECT 'Number' UNION ALL SELECT 'Boolean'
        UNION ALL SELECT 'Enum' UNION ALL SELECT 'Media' UNION ALL SELECT 'Content' UNION ALL SELECT 'Date' UNION ALL SELECT 'EmailContent') t
    WHERE NOT EXISTS (SELECT 1 FROM zenvaLix_DataType x WHERE x.DefinitionName = t.Name);
