namespace ZenvaLix.Transactions.Payments.GlobalCollect {
	/// <summary>
	/// Values are explicit and grouped by stage in blocks of hundreds. Add new members on free
	/// values inside their group; renumbering would make a cast from an existing integer give a
	/// different member.
	/// </summary>
	public enum GlobalCollectPaymentStatus {
		/// <summary>
		/// Zero, so this is also the value of an unset field or
		/// default(GlobalCollectPaymentStatus).
		/// </summary>
		Created = 0,

		//Payment objects in this group are awaiting processing by the respective client
		PendingAtMerchant = 20,
		PendingAtGlobalCollectWaitingForCustomer = 25,
		PendingAtGlobalCollectWaitingForRedirect = 30,
		PendingAtBankOrEnrolled = 50,
		PendingAtCustomer = 55,
		NotEnrolled = 60,
		PendingPayment = 65,
		BankIsInDoubt = 70,

		//These objects cannot be approved for authorisation
		Rejected = 100,
		RejectedByBank = 120,
		CancelledAtBank = 125,
		Failed = 130,
		ExpiredAtBank = 140,
		TimedOutAtBank = 150,
		Denied = 160,
		AuthorizationExpired = 170,
		AuthorizationEnrollementExpired = 172,
		AuthorizationValidationExpired = 175,
		InvalidParesOrNotCompleted = 180,
		SettlementRejected = 190,
		CardholderAuthenticated = 200,
		CouldNotAuthenticate = 220,
		CardholderNotParticipating = 230,
		/// <summary>
		/// Separate member from the one at 180, with its own value; map by number, not by name.
		/// </summary>
		InvalidParesOtNotCompleted = 280,


		AuthorizationTested = 300,//These objects cannot be approved for authorisation, due to rules

		NotEnrolled3DSecure = 310,
		CouldNotAuthentizate = 320,
		CardholderNotParticipatingIn3DSecure = 330,
		/// <summary>
		/// Separate member from CardholderAuthenticated at 200.
		/// </summary>
		CardholderAuthenticated2 = 350,		

		//For this group of payment objects, the merchant is responsible for further processing (have to revise if the transaction is finalised or not).
		Revised = 400,

		
		//These transaction statuses are used to indicate payment object is in ready settlement or not.
		Final = 500, // Not instantaniously ready for settlement
		Challenged = 525,// Not instantaniously ready for settlement
		Referred = 550,// Not instantaniously ready for settlement
		Pending = 600,// Not instantaniously ready for settlement
		AuthorizedAndPending = 625, // Ready for settlement
		PendingVerification = 650,// Ready for settlement

		//Intermediate states for synchronisation
		Ready = 800,//Ready for settlement to be sent to GC
		ProcessedOrSent = 900,
		InvoiceSent = 950,
		SettlementInProgress = 975,

		Paid = 1000,//Ready for being collected (directdebited from the users account)
		AccountDebitted = 1010,//Account has been directdebited

		// These statuses used for Wirecard green
		Corrected = 1020,
		WithdrawnChargeback = 1030,
		Collected = 1050,
		

		//Intermediate states for synchronisation
		RejectedByGlobalCollect = 1100, //Rejected due to rule, objects in this group could probably resent, if systemtransaction past
		RefusedByAcceptingBank = 1110, // system transaction had passed
		RefusedSettlementByGlobalCollect = 1120,//2nd refused finaliser, no more resent
		RefusedSettlementFromAcquirer =1150,
		RefusedByConsumerBank = 1210, //3rd refused, no more resent

		Bounced = 1250,

		ChargedBackByConsumer = 1500,
		ReversalByConsumer = 1510,
		Reversed = 1520,
		Refunded = 1800,

		CorrectedRefund = 1810,
		RefusedRefund = 1850,
		AccountCreated = 2000,
		WithdrawnReversedPayout = 2030,

		//Summation statuses
		AttemptRejectedByGlobalCollect = 2100,

		PayoutRejectedByBank = 2110,
		PayoutRefusedByAcceptingBank = 2120,
		PayoutRefusedByCunsomerBank = 2130,
		PayoutReversedByConsumer = 2210,
		PayoutReversed = 2220,

		
		/// <summary>
		/// Kept far above every other group, so it orders after all of them.
		/// </summary>
		Cancelled = 99999
	}
}
