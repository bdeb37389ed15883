using System.Collections.Generic;
using System.Xml.Serialization;

namespace BravoLia.Modules.CDK.Models;

/// <summary>
/// One service-repair-order-history record in the shape XmlSerializer reads. Repeated values come
/// as a list of &lt;V&gt; elements (MultiValue); the rest are plain text.
/// </summary>
[XmlRoot(ElementName = "service-repair-order-history")]
public class Servicerepairorderhistory
{
    public string AddOnFlag { get; set; }
    public string Address { get; set; }
    public string ApptDate { get; set; }
    public string ApptFlag { get; set; }
    public string ApptTime { get; set; }
    public string BlockAutoMsg { get; set; }
    public string BookedDate { get; set; }
    public string BookedTime { get; set; }
    public string BookerNo { get; set; }
    public string Cashier { get; set; }
    public string CityStateZip { get; set; }
    public string ClosedDate { get; set; }
    public string ComebackFlag { get; set; }
    public string Comments { get; set; }
    public string ContactEmailAddress { get; set; }
    public string ContactPhoneNumber { get; set; }
    public string CustNo { get; set; }
    public MultiValue DedActualAmount { get; set; }
    public MultiValue DedLaborAmount { get; set; }
    public MultiValue DedLaborType { get; set; }
    public MultiValue DedLineCodes { get; set; }
    public MultiValue DedMaximumAmount { get; set; }
    public string DedMultivalueCount { get; set; }
    public MultiValue DedPartsAmount { get; set; }
    public MultiValue DedSequenceNo { get; set; }
    public string DeliveryDate { get; set; }
    public string DisAppliedBy { get; set; }
    public string DisClassOrType { get; set; }
    public string DisDebitAccountNo { get; set; }
    public string DisDebitControlNo { get; set; }
    public string DisDebitTargetCo { get; set; }
    public string DisDesc { get; set; }
    public string DisDiscountID { get; set; }
    public string DisLaborDiscount { get; set; }
    public string DisLevel { get; set; }
    public string DisLineCode { get; set; }
    public string DisLopSeqNo { get; set; }
    public string DisManagerOverride { get; set; }
    public string DisMultivalueCount { get; set; }
    public string DisOriginalDiscount { get; set; }
    public string DisOverrideAmount { get; set; }
    public string DisOverrideGPAmount { get; set; }
    public string DisOverrideGPPercent { get; set; }
    public string DisOverridePercent { get; set; }
    public string DisOverrideTarget { get; set; }
    public string DisPartsDiscount { get; set; }
    public string DisSequenceNo { get; set; }
    public string DisTotalDiscount { get; set; }
    public string DisUserID { get; set; }
    public MultiValue EmailAddress { get; set; }
    public MultiValue EmailDesc { get; set; }
    public string EmailMultivalueCount { get; set; }
    public string ErrorLevel { get; set; }
    public string ErrorMessage { get; set; }
    public string EstComplDate { get; set; }
    public string EstComplTime { get; set; }
    public MultiValue FeeCost { get; set; }
    public MultiValue FeeFeeID { get; set; }
    public MultiValue FeeLaborType { get; set; }
    public MultiValue FeeLineCode { get; set; }
    public MultiValue FeeLOPorPartFlag { get; set; }
    public MultiValue FeeLOPorPartSeqNo { get; set; }
    public MultiValue FeeMcdPercentage { get; set; }
    public string FeeMultivalueCount { get; set; }
    public MultiValue FeeOpCode { get; set; }
    public MultiValue FeeOpCodeDesc { get; set; }
    public MultiValue FeeSale { get; set; }
    public MultiValue FeeSequenceNo { get; set; }
    public MultiValue FeeType { get; set; }
    public string HasCustPayFlag { get; set; }
    public string HasIntPayFlag { get; set; }
    public string HasWarrPayFlag { get; set; }
    public string HostItemID { get; set; }
    public MultiValue HrsActualHours { get; set; }
    public MultiValue HrsCost { get; set; }
    public MultiValue HrsFlagHours { get; set; }
    public MultiValue HrsHourType { get; set; }
    public MultiValue HrsLaborType { get; set; }
    public MultiValue HrsLineCode { get; set; }
    public MultiValue HrsMcdPercentage { get; set; }
    public string HrsMultivalueCount { get; set; }
    public MultiValue HrsOtherHours { get; set; }
    public MultiValue HrsPercentage { get; set; }
    public MultiValue HrsSale { get; set; }
    public MultiValue HrsSequenceNo { get; set; }
    public MultiValue HrsSoldHours { get; set; }
    public MultiValue HrsTechNo { get; set; }
    public MultiValue HrsTimeCardHours { get; set; }
    public string LastServiceDate { get; set; }
    public MultiValue LbrActualHours { get; set; }
    public MultiValue LbrComebackFlag { get; set; }
    public string LbrComebackRO { get; set; }
    public string LbrComebackSA { get; set; }
    public string LbrComebackTech { get; set; }
    public MultiValue LbrCost { get; set; }
    public MultiValue LbrFlagHours { get; set; }
    public string LbrForcedShopCharge { get; set; }
    public MultiValue LbrLaborType { get; set; }
    public MultiValue LbrLineCode { get; set; }
    public MultiValue LbrMcdPercentage { get; set; }
    public string LbrMultivalueCount { get; set; }
    public MultiValue LbrOpCode { get; set; }
    public MultiValue LbrOpCodeDesc { get; set; }
    public string LbrOperationType { get; set; }
    public MultiValue LbrOtherHours { get; set; }
    public MultiValue LbrSale { get; set; }
    public MultiValue LbrSequenceNo { get; set; }
    public MultiValue LbrSoldHours { get; set; }
    public MultiValue LbrTechNo { get; set; }
    public MultiValue LbrTimeCardHours { get; set; }
    public string LicenseNumber { get; set; }
    public MultiValue LinActualWork { get; set; }
    public MultiValue LinAddOnFlag { get; set; }
    public MultiValue LinBookerNo { get; set; }
    public string LinCampaignCode { get; set; }
    public MultiValue LinCause { get; set; }
    public MultiValue LinComebackFlag { get; set; }
    public MultiValue LinComplaintCode { get; set; }
    public MultiValue LinDispatchCode { get; set; }
    public MultiValue LinEstDuration { get; set; }
    public MultiValue LinLineCode { get; set; }
    public string LinMultivalueCount { get; set; }
    public MultiValue LinServiceRequest { get; set; }
    public string LinStatusCode { get; set; }
    public string LinStatusDesc { get; set; }
    public MultiValue LinStoryEmployeeNo { get; set; }
    public MultiValue LinStorySequenceNo { get; set; }
    public MultiValue LinStoryText { get; set; }
    public string LotLocation { get; set; }
    public string Make { get; set; }
    public string MakeDesc { get; set; }
    public string Mileage { get; set; }
    public string MileageLastVisit { get; set; }
    public string MileageOut { get; set; }
    public MultiValue MlsCost { get; set; }
    public MultiValue MlsLaborType { get; set; }
    public MultiValue MlsLineCode { get; set; }
    public MultiValue MlsMcdPercentage { get; set; }
    public string MlsMultivalueCount { get; set; }
    public MultiValue MlsOpCode { get; set; }
    public MultiValue MlsOpCodeDesc { get; set; }
    public MultiValue MlsSale { get; set; }
    public MultiValue MlsSequenceNo { get; set; }
    public MultiValue MlsType { get; set; }
    public string Model { get; set; }
    public string ModelDesc { get; set; }
    public string Name1 { get; set; }
    public string Name2 { get; set; }
    public string OpenDate { get; set; }
    public string OpenTime { get; set; }
    public string OrigPromisedDate { get; set; }
    public string OrigPromisedTime { get; set; }
    public string OrigWaiterFlag { get; set; }
    public string PayCPTotal { get; set; }
    public MultiValue PayInsuranceFlag { get; set; }
    public string PayMultivalueCount { get; set; }
    public MultiValue PayPaymentAmount { get; set; }
    public MultiValue PayPaymentCode { get; set; }
    public string PayPaymentsMade { get; set; }
    public MultiValue PhoneDesc { get; set; }
    public MultiValue PhoneExt { get; set; }
    public string PhoneMultivalueCount { get; set; }
    public MultiValue PhoneNumber { get; set; }
    public string PostedDate { get; set; }
    public string PriorityValue { get; set; }
    public string PromisedDate { get; set; }
    public string PromisedTime { get; set; }
    public MultiValue PrtBin1 { get; set; }
    public MultiValue PrtClass { get; set; }
    public MultiValue PrtComp { get; set; }
    public string PrtCompLineCode { get; set; }
    public MultiValue PrtCoreCost { get; set; }
    public MultiValue PrtCoreSale { get; set; }
    public MultiValue PrtCost { get; set; }
    public MultiValue PrtDesc { get; set; }
    public MultiValue PrtEmployeeNo { get; set; }
    public MultiValue PrtExtendedCost { get; set; }
    public MultiValue PrtExtendedSale { get; set; }
    public MultiValue PrtLaborSequenceNo { get; set; }
    public MultiValue PrtLaborType { get; set; }
    public MultiValue PrtLineCode { get; set; }
    public MultiValue PrtList { get; set; }
    public MultiValue PrtMcdPercentage { get; set; }
    public string PrtMultivalueCount { get; set; }
    public string PrtOutsideSalesmanNo { get; set; }
    public MultiValue PrtPartNo { get; set; }
    public MultiValue PrtQtyBackordered { get; set; }
    public MultiValue PrtQtyFilled { get; set; }
    public MultiValue PrtQtyOnHand { get; set; }
    public MultiValue PrtQtyOrdered { get; set; }
    public MultiValue PrtQtySold { get; set; }
    public MultiValue PrtSale { get; set; }
    public MultiValue PrtSequenceNo { get; set; }
    public MultiValue PrtSource { get; set; }
    public string PrtSpecialStatus { get; set; }
    public MultiValue PrtUnitServiceCharge { get; set; }
    public MultiValue PunAlteredFlag { get; set; }
    public MultiValue PunDuration { get; set; }
    public MultiValue PunLineCode { get; set; }
    public string PunMultivalueCount { get; set; }
    public MultiValue PunTechNo { get; set; }
    public MultiValue PunTimeOff { get; set; }
    public MultiValue PunTimeOn { get; set; }
    public MultiValue PunWorkDate { get; set; }
    public MultiValue PunWorkType { get; set; }
    public string PurchaseOrderNo { get; set; }
    public MultiValue RapApptID { get; set; }
    public string RapMultivalueCount { get; set; }
    public string Remarks { get; set; }
    public string RentalFlag { get; set; }
    public string RONumber { get; set; }
    public string ServiceAdvisor { get; set; }
    public string SoldByDealerFlag { get; set; }
    public string SpecialCustFlag { get; set; }
    public string StatusCode { get; set; }
    public string StatusDesc { get; set; }
    public string TagNo { get; set; }
    public MultiValue TotActualHours { get; set; }
    public MultiValue TotCoreCost { get; set; }
    public MultiValue TotCoreSale { get; set; }
    public MultiValue TotDiscount { get; set; }
    public MultiValue TotFlagHours { get; set; }
    public MultiValue TotForcedShopCharge { get; set; }
    public MultiValue TotLaborCost { get; set; }
    public MultiValue TotLaborCount { get; set; }
    public MultiValue TotLaborDiscount { get; set; }
    public MultiValue TotLaborSale { get; set; }
    public MultiValue TotLaborSalePostDed { get; set; }
    public MultiValue TotLocalTax { get; set; }
    public MultiValue TotLubeCost { get; set; }
    public MultiValue TotLubeCount { get; set; }
    public MultiValue TotLubeSale { get; set; }
    public MultiValue TotMiscCost { get; set; }
    public MultiValue TotMiscCount { get; set; }
    public MultiValue TotMiscSale { get; set; }
    public string TotMultivalueCount { get; set; }
    public MultiValue TotOtherHours { get; set; }
    public MultiValue TotPartsCost { get; set; }
    public MultiValue TotPartsCount { get; set; }
    public MultiValue TotPartsDiscount { get; set; }
    public MultiValue TotPartsSale { get; set; }
    public MultiValue TotPartsSalePostDed { get; set; }
    public MultiValue TotPayType { get; set; }
    public MultiValue TotRoCost { get; set; }
    public MultiValue TotRoSale { get; set; }
    public MultiValue TotRoSalePostDed { get; set; }
    public MultiValue TotRoTax { get; set; }
    public MultiValue TotShopChargeCost { get; set; }
    public MultiValue TotShopChargeSale { get; set; }
    public MultiValue TotSoldHours { get; set; }
    public MultiValue TotStateTax { get; set; }
    public MultiValue TotSubletCost { get; set; }
    public MultiValue TotSubletCount { get; set; }
    public MultiValue TotSubletSale { get; set; }
    public MultiValue TotSupp2Tax { get; set; }
    public MultiValue TotSupp3Tax { get; set; }
    public MultiValue TotSupp4Tax { get; set; }
    public MultiValue TotTimeCardHours { get; set; }
    public string VehicleColor { get; set; }
    public string VehID { get; set; }
    public string VIN { get; set; }
    public string VoidedDate { get; set; }
    public string WaiterFlag { get; set; }
    public MultiValue WarAuthorizationCode { get; set; }
    public string WarClaimType { get; set; }
    public string WarConditionCode { get; set; }
    public string WarFailedPartNo { get; set; }
    public string WarFailedPartsCount { get; set; }
    public string WarFailureCode { get; set; }
    public string WarLaborSequenceNo { get; set; }
    public MultiValue WarLineCode { get; set; }
    public string WarMultivalueCount { get; set; }
    public string Year { get; set; }
    public string Zip { get; set; }
}

/// <summary>
/// A member holding repeated values: one &lt;V&gt; element per value.
/// </summary>
public class MultiValue
{
    [XmlElement(ElementName = "V")]
    public List<V> V { get; set; } = new();
}

/// <summary>
/// One repeated value; Text is the element's text.
/// </summary>
public class V
{
    [XmlText]
    public string Text { get; set; }
}
