using BravoLia.Modules.Commons.Interfaces;
using Newtonsoft.Json;

namespace BravoLia.Modules.CDK.Models;

/// <summary>
/// A CDK_SROD row. Only RONumber goes into the cache file, the key the de-duplication compares.
/// </summary>
internal class RoExportModel : IHasBigID
{
    [JsonIgnore]
    public string BigID { get; set; }

    [JsonIgnore]
    public string AddOnFlag { get; set; }
    [JsonIgnore]
    public string Address { get; set; }
    [JsonIgnore]
    public string ApptDate { get; set; }
    [JsonIgnore]
    public string ApptFlag { get; set; }
    [JsonIgnore]
    public string ApptTime { get; set; }
    [JsonIgnore]
    public string BlockAutoMsg { get; set; }
    [JsonIgnore]
    public string BookedDate { get; set; }
    [JsonIgnore]
    public string BookedTime { get; set; }
    [JsonIgnore]
    public string BookerNo { get; set; }
    [JsonIgnore]
    public string Cashier { get; set; }
    [JsonIgnore]
    public string CityStateZip { get; set; }
    [JsonIgnore]
    public string ClosedDate { get; set; }
    [JsonIgnore]
    public string ComebackFlag { get; set; }
    [JsonIgnore]
    public string Comments { get; set; }
    [JsonIgnore]
    public string ContactEmailAddress { get; set; }
    [JsonIgnore]
    public string ContactPhoneNumber { get; set; }
    [JsonIgnore]
    public string CustNo { get; set; }
    [JsonIgnore]
    public string DeliveryDate { get; set; }
    [JsonIgnore]
    public string EmailAddress { get; set; }
    [JsonIgnore]
    public string EmailDesc { get; set; }
    [JsonIgnore]
    public string EmailMultivalueCount { get; set; }
    [JsonIgnore]
    public string ErrorLevel { get; set; }
    [JsonIgnore]
    public string ErrorMessage { get; set; }
    [JsonIgnore]
    public string EstComplDate { get; set; }
    [JsonIgnore]
    public string EstComplTime { get; set; }
    [JsonIgnore]
    public string HasCustPayFlag { get; set; }
    [JsonIgnore]
    public string HasIntPayFlag { get; set; }
    [JsonIgnore]
    public string HasWarrPayFlag { get; set; }
    [JsonIgnore]
    public string HostItemID { get; set; }
    [JsonIgnore]
    public string LastServiceDate { get; set; }
    [JsonIgnore]
    public string LicenseNumber { get; set; }
    [JsonIgnore]
    public string LotLocation { get; set; }
    [JsonIgnore]
    public string Make { get; set; }
    [JsonIgnore]
    public string MakeDesc { get; set; }
    [JsonIgnore]
    public string Mileage { get; set; }
    [JsonIgnore]
    public string MileageLastVisit { get; set; }
    [JsonIgnore]
    public string MileageOut { get; set; }
    [JsonIgnore]
    public string Model { get; set; }
    [JsonIgnore]
    public string ModelDesc { get; set; }
    [JsonIgnore]
    public string Name1 { get; set; }
    [JsonIgnore]
    public string Name2 { get; set; }
    [JsonIgnore]
    public string OpenDate { get; set; }
    [JsonIgnore]
    public string OpenTime { get; set; }
    [JsonIgnore]
    public string OrigPromisedDate { get; set; }
    [JsonIgnore]
    public string OrigPromisedTime { get; set; }
    [JsonIgnore]
    public string OrigWaiterFlag { get; set; }
    [JsonIgnore]
    public string PhoneDesc { get; set; }
    [JsonIgnore]
    public string PhoneExt { get; set; }
    [JsonIgnore]
    public string PhoneMultivalueCount { get; set; }
    [JsonIgnore]
    public string PhoneNumber { get; set; }
    [JsonIgnore]
    public string PostedDate { get; set; }
    [JsonIgnore]
    public string PriorityValue { get; set; }
    [JsonIgnore]
    public string PromisedDate { get; set; }
    [JsonIgnore]
    public string PromisedTime { get; set; }
    [JsonIgnore]
    public string PurchaseOrderNo { get; set; }
    public string RONumber { get; set; }
    [JsonIgnore]
    public string Remarks { get; set; }
    [JsonIgnore]
    public string RentalFlag { get; set; }
    [JsonIgnore]
    public string ServiceAdvisor { get; set; }
    [JsonIgnore]
    public string SoldByDealerFlag { get; set; }
    [JsonIgnore]
    public string SpecialCustFlag { get; set; }
    [JsonIgnore]
    public string StatusCode { get; set; }
    [JsonIgnore]
    public string StatusDesc { get; set; }
    [JsonIgnore]
    public string TagNo { get; set; }
    [JsonIgnore]
    public string VIN { get; set; }
    [JsonIgnore]
    public string VehID { get; set; }
    [JsonIgnore]
    public string VehicleColor { get; set; }
    [JsonIgnore]
    public string VoidedDate { get; set; }
    [JsonIgnore]
    public string WaiterFlag { get; set; }
    [JsonIgnore]
    public string Year { get; set; }
    [JsonIgnore]
    public string Zip { get; set; }
    [JsonIgnore]
    public string dedActualAmount { get; set; }
    [JsonIgnore]
    public string dedLaborAmount { get; set; }
    [JsonIgnore]
    public string dedLaborType { get; set; }
    [JsonIgnore]
    public string dedLineCodes { get; set; }
    [JsonIgnore]
    public string dedMaximumAmount { get; set; }
    [JsonIgnore]
    public string dedMultivalueCount { get; set; }
    [JsonIgnore]
    public string dedPartsAmount { get; set; }
    [JsonIgnore]
    public string dedSequenceNo { get; set; }
    [JsonIgnore]
    public string disAppliedBy { get; set; }
    [JsonIgnore]
    public string disClassOrType { get; set; }
    [JsonIgnore]
    public string disDebitAccountNo { get; set; }
    [JsonIgnore]
    public string disDebitControlNo { get; set; }
    [JsonIgnore]
    public string disDebitTargetCo { get; set; }
    [JsonIgnore]
    public string disDesc { get; set; }
    [JsonIgnore]
    public string disDiscountID { get; set; }
    [JsonIgnore]
    public string disLaborDiscount { get; set; }
    [JsonIgnore]
    public string disLevel { get; set; }
    [JsonIgnore]
    public string disLineCode { get; set; }
    [JsonIgnore]
    public string disLopSeqNo { get; set; }
    [JsonIgnore]
    public string disManagerOverride { get; set; }
    [JsonIgnore]
    public string disMultivalueCount { get; set; }
    [JsonIgnore]
    public string disOriginalDiscount { get; set; }
    [JsonIgnore]
    public string disOverrideAmount { get; set; }
    [JsonIgnore]
    public string disOverrideGPAmount { get; set; }
    [JsonIgnore]
    public string disOverrideGPPercent { get; set; }
    [JsonIgnore]
    public string disOverridePercent { get; set; }
    [JsonIgnore]
    public string disOverrideTarget { get; set; }
    [JsonIgnore]
    public string disPartsDiscount { get; set; }
    [JsonIgnore]
    public string disSequenceNo { get; set; }
    [JsonIgnore]
    public string disTotalDiscount { get; set; }
    [JsonIgnore]
    public string disUserID { get; set; }
    [JsonIgnore]
    public string feeCost { get; set; }
    [JsonIgnore]
    public string feeFeeID { get; set; }
    [JsonIgnore]
    public string feeLOPorPartFlag { get; set; }
    [JsonIgnore]
    public string feeLOPorPartSeqNo { get; set; }
    [JsonIgnore]
    public string feeLaborType { get; set; }
    [JsonIgnore]
    public string feeLineCode { get; set; }
    [JsonIgnore]
    public string feeMcdPercentage { get; set; }
    [JsonIgnore]
    public string feeMultivalueCount { get; set; }
    [JsonIgnore]
    public string feeOpCode { get; set; }
    [JsonIgnore]
    public string feeOpCodeDesc { get; set; }
    [JsonIgnore]
    public string feeSale { get; set; }
    [JsonIgnore]
    public string feeSequenceNo { get; set; }
    [JsonIgnore]
    public string feeType { get; set; }
    [JsonIgnore]
    public string hrsActualHours { get; set; }
    [JsonIgnore]
    public string hrsCost { get; set; }
    [JsonIgnore]
    public string hrsFlagHours { get; set; }
    [JsonIgnore]
    public string hrsHourType { get; set; }
    [JsonIgnore]
    public string hrsLaborType { get; set; }
    [JsonIgnore]
    public string hrsLineCode { get; set; }
    [JsonIgnore]
    public string hrsMcdPercentage { get; set; }
    [JsonIgnore]
    public string hrsMultivalueCount { get; set; }
    [JsonIgnore]
    public string hrsOtherHours { get; set; }
    [JsonIgnore]
    public string hrsPercentage { get; set; }
    [JsonIgnore]
    public string hrsSale { get; set; }
    [JsonIgnore]
    public string hrsSequenceNo { get; set; }
    [JsonIgnore]
    public string hrsSoldHours { get; set; }
    [JsonIgnore]
    public string hrsTechNo { get; set; }
    [JsonIgnore]
    public string hrsTimeCardHours { get; set; }
    [JsonIgnore]
    public string lbrActualHours { get; set; }
    [JsonIgnore]
    public string lbrComebackFlag { get; set; }
    [JsonIgnore]
    public string lbrComebackRO { get; set; }
    [JsonIgnore]
    public string lbrComebackSA { get; set; }
    [JsonIgnore]
    public string lbrComebackTech { get; set; }
    [JsonIgnore]
    public string lbrCost { get; set; }
    [JsonIgnore]
    public string lbrFlagHours { get; set; }
    [JsonIgnore]
    public string lbrForcedShopCharge { get; set; }
    [JsonIgnore]
    public string lbrLaborType { get; set; }
    [JsonIgnore]
    public string lbrLineCode { get; set; }
    [JsonIgnore]
    public string lbrMcdPercentage { get; set; }
    [JsonIgnore]
    public string lbrMultivalueCount { get; set; }
    [JsonIgnore]
    public string lbrOpCode { get; set; }
    [JsonIgnore]
    public string lbrOpCodeDesc { get; set; }
    [JsonIgnore]
    public string lbrOperationType { get; set; }
    [JsonIgnore]
    public string lbrOtherHours { get; set; }
    [JsonIgnore]
    public string lbrSale { get; set; }
    [JsonIgnore]
    public string lbrSequenceNo { get; set; }
    [JsonIgnore]
    public string lbrSoldHours { get; set; }
    [JsonIgnore]
    public string lbrTechNo { get; set; }
    [JsonIgnore]
    public string lbrTimeCardHours { get; set; }
    [JsonIgnore]
    public string linActualWork { get; set; }
    [JsonIgnore]
    public string linAddOnFlag { get; set; }
    [JsonIgnore]
    public string linBookerNo { get; set; }
    [JsonIgnore]
    public string linCampaignCode { get; set; }
    [JsonIgnore]
    public string linCause { get; set; }
    [JsonIgnore]
    public string linComebackFlag { get; set; }
    [JsonIgnore]
    public string linComplaintCode { get; set; }
    [JsonIgnore]
    public string linDispatchCode { get; set; }
    [JsonIgnore]
    public string linEstDuration { get; set; }
    [JsonIgnore]
    public string linLineCode { get; set; }
    [JsonIgnore]
    public string linMultivalueCount { get; set; }
    [JsonIgnore]
    public string linServiceRequest { get; set; }
    [JsonIgnore]
    public string linStatusCode { get; set; }
    [JsonIgnore]
    public string linStatusDesc { get; set; }
    [JsonIgnore]
    public string linStoryEmployeeNo { get; set; }
    [JsonIgnore]
    public string linStorySequenceNo { get; set; }
    [JsonIgnore]
    public string linStoryText { get; set; }
    [JsonIgnore]
    public string mlsCost { get; set; }
    [JsonIgnore]
    public string mlsLaborType { get; set; }
    [JsonIgnore]
    public string mlsLineCode { get; set; }
    [JsonIgnore]
    public string mlsMcdPercentage { get; set; }
    [JsonIgnore]
    public string mlsMultivalueCount { get; set; }
    [JsonIgnore]
    public string mlsOpCode { get; set; }
    [JsonIgnore]
    public string mlsOpCodeDesc { get; set; }
    [JsonIgnore]
    public string mlsSale { get; set; }
    [JsonIgnore]
    public string mlsSequenceNo { get; set; }
    [JsonIgnore]
    public string mlsType { get; set; }
    [JsonIgnore]
    public string payCPTotal { get; set; }
    [JsonIgnore]
    public string payInsuranceFlag { get; set; }
    [JsonIgnore]
    public string payMultivalueCount { get; set; }
    [JsonIgnore]
    public string payPaymentAmount { get; set; }
    [JsonIgnore]
    public string payPaymentCode { get; set; }
    [JsonIgnore]
    public string payPaymentsMade { get; set; }
    [JsonIgnore]
    public string prtBin1 { get; set; }
    [JsonIgnore]
    public string prtClass { get; set; }
    [JsonIgnore]
    public string prtComp { get; set; }
    [JsonIgnore]
    public string prtCompLineCode { get; set; }
    [JsonIgnore]
    public string prtCoreCost { get; set; }
    [JsonIgnore]
    public string prtCoreSale { get; set; }
    [JsonIgnore]
    public string prtCost { get; set; }
    [JsonIgnore]
    public string prtDesc { get; set; }
    [JsonIgnore]
    public string prtEmployeeNo { get; set; }
    [JsonIgnore]
    public string prtExtendedCost { get; set; }
    [JsonIgnore]
    public string prtExtendedSale { get; set; }
    [JsonIgnore]
    public string prtLaborSequenceNo { get; set; }
    [JsonIgnore]
    public string prtLaborType { get; set; }
    [JsonIgnore]
    public string prtLineCode { get; set; }
    [JsonIgnore]
    public string prtList { get; set; }
    [JsonIgnore]
    public string prtMcdPercentage { get; set; }
    [JsonIgnore]
    public string prtMultivalueCount { get; set; }
    [JsonIgnore]
    public string prtOutsideSalesmanNo { get; set; }
    [JsonIgnore]
    public string prtPartNo { get; set; }
    [JsonIgnore]
    public string prtQtyBackordered { get; set; }
    [JsonIgnore]
    public string prtQtyFilled { get; set; }
    [JsonIgnore]
    public string prtQtyOnHand { get; set; }
    [JsonIgnore]
    public string prtQtyOrdered { get; set; }
    [JsonIgnore]
    public string prtQtySold { get; set; }
    [JsonIgnore]
    public string prtSale { get; set; }
    [JsonIgnore]
    public string prtSequenceNo { get; set; }
    [JsonIgnore]
    public string prtSource { get; set; }
    [JsonIgnore]
    public string prtSpecialStatus { get; set; }
    [JsonIgnore]
    public string prtUnitServiceCharge { get; set; }
    [JsonIgnore]
    public string punAlteredFlag { get; set; }
    [JsonIgnore]
    public string punDuration { get; set; }
    [JsonIgnore]
    public string punLineCode { get; set; }
    [JsonIgnore]
    public string punMultivalueCount { get; set; }
    [JsonIgnore]
    public string punTechNo { get; set; }
    [JsonIgnore]
    public string punTimeOff { get; set; }
    [JsonIgnore]
    public string punTimeOn { get; set; }
    [JsonIgnore]
    public string punWorkDate { get; set; }
    [JsonIgnore]
    public string punWorkType { get; set; }
    [JsonIgnore]
    public string rapApptID { get; set; }
    [JsonIgnore]
    public string rapMultivalueCount { get; set; }
    [JsonIgnore]
    public string totActualHours { get; set; }
    [JsonIgnore]
    public string totCoreCost { get; set; }
    [JsonIgnore]
    public string totCoreSale { get; set; }
    [JsonIgnore]
    public string totDiscount { get; set; }
    [JsonIgnore]
    public string totFlagHours { get; set; }
    [JsonIgnore]
    public string totForcedShopCharge { get; set; }
    [JsonIgnore]
    public string totLaborCost { get; set; }
    [JsonIgnore]
    public string totLaborCount { get; set; }
    [JsonIgnore]
    public string totLaborDiscount { get; set; }
    [JsonIgnore]
    public string totLaborSale { get; set; }
    [JsonIgnore]
    public string totLaborSalePostDed { get; set; }
    [JsonIgnore]
    public string totLocalTax { get; set; }
    [JsonIgnore]
    public string totLubeCost { get; set; }
    [JsonIgnore]
    public string totLubeCount { get; set; }
    [JsonIgnore]
    public string totLubeSale { get; set; }
    [JsonIgnore]
    public string totMiscCost { get; set; }
    [JsonIgnore]
    public string totMiscCount { get; set; }
    [JsonIgnore]
    public string totMiscSale { get; set; }
    [JsonIgnore]
    public string totMultivalueCount { get; set; }
    [JsonIgnore]
    public string totOtherHours { get; set; }
    [JsonIgnore]
    public string totPartsCost { get; set; }
    [JsonIgnore]
    public string totPartsCount { get; set; }
    [JsonIgnore]
    public string totPartsDiscount { get; set; }
    [JsonIgnore]
    public string totPartsSale { get; set; }
    [JsonIgnore]
    public string totPartsSalePostDed { get; set; }
    [JsonIgnore]
    public string totPayType { get; set; }
    [JsonIgnore]
    public string totRoCost { get; set; }
    [JsonIgnore]
    public string totRoSale { get; set; }
    [JsonIgnore]
    public string totRoSalePostDed { get; set; }
    [JsonIgnore]
    public string totRoTax { get; set; }
    [JsonIgnore]
    public string totShopChargeCost { get; set; }
    [JsonIgnore]
    public string totShopChargeSale { get; set; }
    [JsonIgnore]
    public string totSoldHours { get; set; }
    [JsonIgnore]
    public string totStateTax { get; set; }
    [JsonIgnore]
    public string totSubletCost { get; set; }
    [JsonIgnore]
    public string totSubletCount { get; set; }
    [JsonIgnore]
    public string totSubletSale { get; set; }
    [JsonIgnore]
    public string totSupp2Tax { get; set; }
    [JsonIgnore]
    public string totSupp3Tax { get; set; }
    [JsonIgnore]
    public string totSupp4Tax { get; set; }
    [JsonIgnore]
    public string totTimeCardHours { get; set; }
    [JsonIgnore]
    public string warAuthorizationCode { get; set; }
    [JsonIgnore]
    public string warClaimType { get; set; }
    [JsonIgnore]
    public string warConditionCode { get; set; }
    [JsonIgnore]
    public string warFailedPartNo { get; set; }
    [JsonIgnore]
    public string warFailedPartsCount { get; set; }
    [JsonIgnore]
    public string warFailureCode { get; set; }
    [JsonIgnore]
    public string warLaborSequenceNo { get; set; }
    [JsonIgnore]
    public string warLineCode { get; set; }
    [JsonIgnore]
    public string warMultivalueCount { get; set; }
}
