/*
 * Turns service repair order records into flat SRODModel objects whose members are all strings,
 * along two separate paths. Typed history objects go through ToSROD, which joins each .V group
 * with ToJoined. XML text goes through ToSRODHistory or ToSRODClosed. These parse it with
 * HtmlAgilityPack, find the record elements under their own root, and pass each one to ParseNode,
 * which reads fields through SelectAsString and SelectArrayAsString. The class has no fields, so
 * calls share no state and need no order, and each XML call builds its own document and list. The
 * XML paths log and swallow exceptions, while ToSROD lets them reach the caller.
 */
using HtmlAgilityPack;
using BravoLia.Modules.CDK.Models;
using Serilog.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;

namespace BravoLia.Modules.CDK.Extensions
{
    /// <summary>
    /// Flattens service repair order records into SRODModel, either from typed history objects or
    /// from raw XML text. Repeated values become one comma-joined string, so a value that itself
    /// holds a comma cannot be told apart from two values once joined.
    /// </summary>
    internal static class SRODExtensions
    {
        /// <summary>
        /// Joins the Text of each element with a comma and no spaces. Three elements "1.50", "2",
        /// "" give "1.50,2,", and an empty sequence gives an empty string. A null items argument
        /// throws, because Select is called on it.
        /// </summary>
        private static string ToJoined(this IEnumerable<V> items) => string.Join(",", items.Select(x => x.Text));
        /// <summary>
        /// Copies one typed history record into a flat SRODModel. Members reached through .V are
        /// joined with ToJoined; the rest are copied as they stand. Every .V member is read with no
        /// null check, so a missing group object or a null V collection throws here; nothing in
        /// this method catches it.
        /// </summary>
        public static SRODModel ToSROD(this Servicerepairorderhistory history) => new ()
        {
            RONumber = history.RONumber,
            payPaymentsMade = history.PayPaymentsMade,
            payPaymentAmount = history.PayPaymentAmount.V.ToJoined(),
            AddOnFlag = history.AddOnFlag,
            Address = history.Address,
            ApptDate = history.ApptDate,
            ApptFlag = history.ApptFlag,
            ApptTime = history.ApptTime,
            BlockAutoMsg = history.BlockAutoMsg,
            BookedDate = history.BookedDate,
            BookedTime = history.BookedTime,
            BookerNo = history.BookerNo,
            Cashier = history.Cashier,
            CityStateZip = history.CityStateZip,
            ClosedDate = history.ClosedDate,
            ComebackFlag = history.ComebackFlag,
            Comments = history.Comments,
            ContactEmailAddress = history.ContactEmailAddress,
            ContactPhoneNumber = history.ContactPhoneNumber,
            CustNo = history.CustNo,
            dedActualAmount = history.DedActualAmount.V.ToJoined(),
            dedLaborAmount = history.DedLaborAmount.V.ToJoined(),
            dedLineCodes = history.DedLineCodes.V.ToJoined(),
            dedMaximumAmount = history.DedMaximumAmount.V.ToJoined(),
            dedMultivalueCount = history.DedMultivalueCount,
            dedPartsAmount = history.DedPartsAmount.V.ToJoined(),
            dedSequenceNo = history.DedSequenceNo.V.ToJoined(),
            DeliveryDate = history.DeliveryDate,
            disAppliedBy = history.DisAppliedBy,
            disClassOrType = history.DisClassOrType,
            disDebitAccountNo = history.DisDebitAccountNo,
            disDebitControlNo = history.DisDebitControlNo,
            disDebitTargetCo = history.DisDebitTargetCo,
            disDiscountID = history.DisDiscountID,
            disLaborDiscount = history.DisLaborDiscount,
            disLevel = history.DisLevel,
            disLineCode = history.DisLineCode,
            disLopSeqNo = history.DisLopSeqNo,
            disManagerOverride = history.DisManagerOverride,
            disMultivalueCount = history.DisMultivalueCount,
            disOriginalDiscount = history.DisOriginalDiscount,
            disOverrideAmount = history.DisOverrideAmount,
            disOverrideGPAmount = history.DisOverrideGPAmount,
            disOverrideGPPercent = history.DisOverrideGPPercent,
            disOverridePercent = history.DisOverridePercent,
            disOverrideTarget = history.DisOverrideTarget,
            disPartsDiscount = history.DisPartsDiscount,
            disSequenceNo = history.DisSequenceNo,
            disTotalDiscount = history.DisTotalDiscount,
            disUserID = history.DisUserID,
            EmailAddress = history.EmailAddress.V.ToJoined(),
            EmailDesc = history.EmailDesc.V.ToJoined(),
            EmailMultivalueCount = history.EmailMultivalueCount,
            ErrorLevel = history.ErrorLevel,
            ErrorMessage = history.ErrorMessage,
            EstComplDate = history.EstComplDate,
            EstComplTime = history.EstComplTime,
            feeCost = history.FeeCost.V.ToJoined(),
            feeFeeID = history.FeeFeeID.V.ToJoined(),
            feeLaborType = history.FeeLaborType.V.ToJoined(),
            feeLineCode = history.FeeLineCode.V.ToJoined(),
            feeLOPorPartFlag = history.FeeLOPorPartFlag.V.ToJoined(),
            feeLOPorPartSeqNo = history.FeeLOPorPartSeqNo.V.ToJoined(),
            feeMcdPercentage = history.FeeMcdPercentage.V.ToJoined(),
            feeMultivalueCount = history.FeeMultivalueCount,
            feeOpCode = history.FeeOpCode.V.ToJoined(),
            feeOpCodeDesc = history.FeeOpCodeDesc.V.ToJoined(),
            feeSale = history.FeeSale.V.ToJoined(),
            feeSequenceNo = history.FeeSequenceNo.V.ToJoined(),
            feeType = history.FeeType.V.ToJoined(),
            HasCustPayFlag = history.HasCustPayFlag,
            HasIntPayFlag = history.HasIntPayFlag,
            HasWarrPayFlag = history.HasWarrPayFlag,
            HostItemID = history.HostItemID,
            hrsActualHours = history.HrsActualHours.V.ToJoined(),
            hrsCost = history.HrsCost.V.ToJoined(),
            hrsFlagHours = history.HrsFlagHours.V.ToJoined(),
            hrsHourType = history.HrsHourType.V.ToJoined(),
            hrsLaborType = history.HrsLaborType.V.ToJoined(),
            hrsLineCode = history.HrsLineCode.V.ToJoined(),
            hrsMcdPercentage = history.HrsMcdPercentage.V.ToJoined(),
            hrsMultivalueCount = history.HrsMultivalueCount,
            hrsOtherHours = history.HrsOtherHours.V.ToJoined(),
            hrsPercentage = history.HrsPercentage.V.ToJoined(),
            hrsSale = history.HrsSale.V.ToJoined(),
            hrsSequenceNo = history.HrsSequenceNo.V.ToJoined(),
            hrsSoldHours = history.HrsSoldHours.V.ToJoined(),
            hrsTechNo = history.HrsTechNo.V.ToJoined(),
            hrsTimeCardHours = history.HrsTimeCardHours.V.ToJoined(),
            LastServiceDate = history.LastServiceDate,
            lbrActualHours = history.LbrActualHours.V.ToJoined(),
            lbrCost = history.LbrCost.V.ToJoined(),
            lbrFlagHours = history.LbrFlagHours.V.ToJoined(),
            lbrForcedShopCharge = history.LbrForcedShopCharge,
            lbrLaborType = history.LbrLaborType.V.ToJoined(),
            lbrLineCode = history.LbrLineCode.V.ToJoined(),
            lbrMcdPercentage = history.LbrMcdPercentage.V.ToJoined(),
            lbrMultivalueCount = history.LbrMultivalueCount,
            lbrOpCode = history.LbrOpCode.V.ToJoined(),
            lbrOpCodeDesc = history.LbrOpCodeDesc.V.ToJoined(),
            lbrOperationType = history.LbrOperationType,
            lbrOtherHours = history.LbrOtherHours.V.ToJoined(),
            lbrSale = history.LbrSale.V.ToJoined(),
            lbrSequenceNo = history.LbrSequenceNo.V.ToJoined(),
            lbrSoldHours = history.LbrSoldHours.V.ToJoined(),
            lbrTechNo = history.LbrTechNo.V.ToJoined(),
            lbrTimeCardHours = history.LbrTimeCardHours.V.ToJoined(),
            LicenseNumber = history.LicenseNumber,
            linActualWork = history.LinActualWork.V.ToJoined(),
            linAddOnFlag = history.LinAddOnFlag.V.ToJoined(),
            linBookerNo = history.LinBookerNo.V.ToJoined(),
            linCampaignCode = history.LinCampaignCode,
            linCause = history.LinCause.V.ToJoined(),
            linComebackFlag = history.LinComebackFlag.V.ToJoined(),
            linComplaintCode = history.LinComplaintCode.V.ToJoined(),
            linDispatchCode = history.LinDispatchCode.V.ToJoined(),
            linEstDuration = history.LinEstDuration.V.ToJoined(),
            linLineCode = history.LinLineCode.V.ToJoined(),
            linMultivalueCount = history.LinMultivalueCount,
            linServiceRequest = history.LinServiceRequest.V.ToJoined(),
            linStatusCode = history.LinStatusCode,
            linStatusDesc = history.LinStatusDesc,
            linStoryEmployeeNo = history.LinStoryEmployeeNo.V.ToJoined(),
            linStorySequenceNo = history.LinStorySequenceNo.V.ToJoined(),
            linStoryText = history.LinStoryText.V.ToJoined(),
            LotLocation = history.LotLocation,
            Make = history.Make,
            MakeDesc = history.MakeDesc,
            Mileage = history.Mileage,
            MileageLastVisit = history.MileageLastVisit,
            MileageOut = history.MileageOut,
            mlsCost = history.MlsCost.V.ToJoined(),
            mlsLaborType = history.MlsLaborType.V.ToJoined(),
            mlsLineCode = history.MlsLineCode.V.ToJoined(),
            mlsMcdPercentage = history.MlsMcdPercentage.V.ToJoined(),
            mlsMultivalueCount = history.MlsMultivalueCount,
            mlsOpCode = history.MlsOpCode.V.ToJoined(),
            mlsOpCodeDesc = history.MlsOpCodeDesc.V.ToJoined(),
            mlsSale = history.MlsSale.V.ToJoined(),
            mlsSequenceNo = history.MlsSequenceNo.V.ToJoined(),
            mlsType = history.MlsType.V.ToJoined(),
            Model = history.Model,
            ModelDesc = history.ModelDesc,
            Name1 = history.Name1,
            Name2 = history.Name2,
            OpenDate = history.OpenDate,
            OpenTime = history.OpenTime,
            OrigPromisedDate = history.OrigPromisedDate,
            OrigPromisedTime = history.OrigPromisedTime,
            OrigWaiterFlag = history.OrigWaiterFlag,
            payCPTotal = history.PayCPTotal,
            payInsuranceFlag = history.PayInsuranceFlag.V.ToJoined(),
            payMultivalueCount = history.PayMultivalueCount,
            payPaymentCode = history.PayPaymentCode.V.ToJoined(),
            PhoneDesc = history.PhoneDesc.V.ToJoined(),
            PhoneExt = history.PhoneExt.V.ToJoined(),
            PhoneMultivalueCount = history.PhoneMultivalueCount,
            PhoneNumber = history.PhoneNumber.V.ToJoined(),
            PostedDate = history.PostedDate,
            PriorityValue = history.PriorityValue,
            PromisedDate = history.PromisedDate,
            PromisedTime = history.PromisedTime,
            prtBin1 = history.PrtBin1.V.ToJoined(),
            prtClass = history.PrtClass.V.ToJoined(),
            prtComp = history.PrtComp.V.ToJoined(),
            prtCompLineCode = history.PrtCompLineCode,
            prtCoreCost = history.PrtCoreCost.V.ToJoined(),
            prtCoreSale = history.PrtCoreSale.V.ToJoined(),
            prtCost = history.PrtCost.V.ToJoined(),
            prtDesc = history.PrtDesc.V.ToJoined(),
            prtEmployeeNo = history.PrtEmployeeNo.V.ToJoined(),
            prtExtendedCost = history.PrtExtendedCost.V.ToJoined(),
            prtExtendedSale = history.PrtExtendedSale.V.ToJoined(),
            prtLaborSequenceNo = history.PrtLaborSequenceNo.V.ToJoined(),
            prtLaborType = history.PrtLaborType.V.ToJoined(),
            prtLineCode = history.PrtLineCode.V.ToJoined(),
            prtList = history.PrtList.V.ToJoined(),
            prtMcdPercentage = history.PrtMcdPercentage.V.ToJoined(),
            prtMultivalueCount = history.PrtMultivalueCount,
            prtOutsideSalesmanNo = history.PrtOutsideSalesmanNo,
            prtPartNo = history.PrtPartNo.V.ToJoined(),
            prtQtyBackordered = history.PrtQtyBackordered.V.ToJoined(),
            prtQtyFilled = history.PrtQtyFilled.V.ToJoined(),
            prtQtyOnHand = history.PrtQtyOnHand.V.ToJoined(),
            prtQtyOrdered = history.PrtQtyOrdered.V.ToJoined(),
            prtQtySold = history.PrtQtySold.V.ToJoined(),
            prtSale = history.PrtSale.V.ToJoined(),
            prtSequenceNo = history.PrtSequenceNo.V.ToJoined(),
            prtSource = history.PrtSource.V.ToJoined(),
            prtSpecialStatus = history.PrtSpecialStatus,
            prtUnitServiceCharge = history.PrtUnitServiceCharge.V.ToJoined(),
            punDuration = history.PunDuration.V.ToJoined(),
            punLineCode = history.PunLineCode.V.ToJoined(),
            punMultivalueCount = history.PunMultivalueCount,
            punTechNo = history.PunTechNo.V.ToJoined(),
            punTimeOff = history.PunTimeOff.V.ToJoined(),
            punTimeOn = history.PunTimeOn.V.ToJoined(),
            punWorkDate = history.PunWorkDate.V.ToJoined(),
            punWorkType = history.PunWorkType.V.ToJoined(),
            PurchaseOrderNo = history.PurchaseOrderNo,
            rapApptID = history.RapApptID.V.ToJoined(),
            rapMultivalueCount = history.RapMultivalueCount,
            Remarks = history.Remarks,
            RentalFlag = history.RentalFlag,
            ServiceAdvisor = history.ServiceAdvisor,
            SoldByDealerFlag = history.SoldByDealerFlag,
            SpecialCustFlag = history.SpecialCustFlag,
            StatusCode = history.StatusCode,
            StatusDesc = history.StatusDesc,
            TagNo = history.TagNo,
            totActualHours = history.TotActualHours.V.ToJoined(),
            totCoreCost = history.TotCoreCost.V.ToJoined(),
            totCoreSale = history.TotCoreSale.V.ToJoined(),
            totDiscount = history.TotDiscount.V.ToJoined(),
            totFlagHours = history.TotFlagHours.V.ToJoined(),
            totForcedShopCharge = history.TotForcedShopCharge.V.ToJoined(),
            totLaborCost = history.TotLaborCost.V.ToJoined(),
            totLaborCount = history.TotLaborCount.V.ToJoined(),
            totLaborDiscount = history.TotLaborDiscount.V.ToJoined(),
            totLaborSale = history.TotLaborSale.V.ToJoined(),
            totLaborSalePostDed = history.TotLaborSalePostDed.V.ToJoined(),
            totLocalTax = history.TotLocalTax.V.ToJoined(),
            totLubeCount = history.TotLubeCount.V.ToJoined(),
            totLubeSale = history.TotLubeSale.V.ToJoined(),
            totMiscCost = history.TotMiscCost.V.ToJoined(),
            totMiscCount = history.TotMiscCount.V.ToJoined(),
            totMiscSale = history.TotMiscSale.V.ToJoined(),
            totMultivalueCount = history.TotMultivalueCount,
            totOtherHours = history.TotOtherHours.V.ToJoined(),
            totPartsCost = history.TotPartsCost.V.ToJoined(),
            totPartsCount = history.TotPartsCount.V.ToJoined(),
            totPartsDiscount = history.TotPartsDiscount.V.ToJoined(),
            totPartsSale = history.TotPartsSale.V.ToJoined(),
            totPartsSalePostDed = history.TotPartsSalePostDed.V.ToJoined(),
            totPayType = history.TotPayType.V.ToJoined(),
            totRoCost = history.TotRoCost.V.ToJoined(),
            totRoSale = history.TotRoSale.V.ToJoined(),
            totRoSalePostDed = history.TotRoSalePostDed.V.ToJoined(),
            totRoTax = history.TotRoTax.V.ToJoined(),
            totShopChargeCost = history.TotShopChargeCost.V.ToJoined(),
            totShopChargeSale = history.TotShopChargeSale.V.ToJoined(),
            totSoldHours = history.TotSoldHours.V.ToJoined(),
            totStateTax = history.TotStateTax.V.ToJoined(),
            totSubletCost = history.TotSubletCost.V.ToJoined(),
            totSubletCount = history.TotSubletCount.V.ToJoined(),
            totSubletSale = history.TotSubletSale.V.ToJoined(),
            totSupp2Tax = history.TotSupp2Tax.V.ToJoined(),
            totSupp3Tax = history.TotSupp3Tax.V.ToJoined(),
            totSupp4Tax = history.TotSupp4Tax.V.ToJoined(),
            totTimeCardHours = history.TotTimeCardHours.V.ToJoined(),
            VehicleColor = history.VehicleColor,
            VehID = history.VehID,
            VIN = history.VIN,
            VoidedDate = history.VoidedDate,
            WaiterFlag = history.WaiterFlag,
            warAuthorizationCode = history.WarAuthorizationCode.V.ToJoined(),
            warClaimType = history.WarClaimType,
            warConditionCode = history.WarConditionCode,
            warFailedPartNo = history.WarFailedPartNo,
            warFailedPartsCount = history.WarFailedPartsCount,
            warFailureCode = history.WarFailureCode,
            warLaborSequenceNo = history.WarLaborSequenceNo,
            warLineCode = history.WarLineCode.V.ToJoined(),
            warMultivalueCount = history.WarMultivalueCount,
            Year = history.Year,
            Zip = history.Zip,
            dedLaborType = history.DedLaborType.V.ToJoined(),
            disDesc = history.DisDesc,
            lbrComebackFlag = history.LbrComebackFlag.V.ToJoined(),
            lbrComebackRO = history.LbrComebackRO,
            lbrComebackSA = history.LbrComebackSA,
            lbrComebackTech = history.LbrComebackTech,
            punAlteredFlag = history.PunAlteredFlag.V.ToJoined(),
            totLubeCost = history.TotLubeCost.V.ToJoined()
        };

        /// <summary>
        /// Returns the inner text of the first direct child named tag, or an empty string when
        /// there is none. An absent element and an element with no text therefore both give an
        /// empty string. InnerText is the raw text as HtmlAgilityPack exposes it, so entity
        /// references may stay encoded.
        /// </summary>
        private static string SelectAsString(this HtmlNode node, string tag)
        {
            // The "./" prefix limits the match to direct children of node. A same-named element
            // deeper in the tree is never picked up.
            var child = node.SelectSingleNode("./" + tag);
            // InnerText joins the text of every descendant with no separator and does no trimming.
            // So a tag read here that actually holds <v> children, such as
            // <mileage><v>1</v><v>2</v></mileage>, gives "12". If there are line breaks between
            // those children, the whitespace ends up in the result as well. Spaces around a plain
            // value also survive: <tagno> 7 </tagno> gives " 7 ". When a record holds the same tag
            // twice, SelectSingleNode takes only the first in document order, and the second is
            // silently ignored.
            return child == null ? string.Empty : child.InnerText;
        }
        /// <summary>
        /// Collects every &lt;v&gt; child of the direct child named tag and joins their texts with
        /// commas, e.g. &lt;prtcost&gt;&lt;v&gt;10&lt;/v&gt;&lt;v&gt;4.5&lt;/v&gt;&lt;/prtcost&gt;
        /// gives "10,4.5". Returns an empty string when the tag or its &lt;v&gt; children are
        /// absent, because HtmlAgilityPack's SelectNodes returns null rather than an empty
        /// collection when nothing matches.
        /// </summary>
        private static string SelectArrayAsString(this HtmlNode node, string tag)
        {
            // Text written directly inside tag, outside any <v> child, is ignored. A field read
            // with this helper but sent as plain text therefore comes out as an empty string.
            var values = node.SelectNodes("./" + tag + "/v");
            // The path matches <v> children under every direct child named tag, not only the first
            // one. So two <prtcost> elements holding 10 and 4.5 give "10,4.5", the same as one
            // element holding both. Values keep document order and are not trimmed. Each <v> takes
            // exactly one slot, so <v>a</v><v></v><v>b</v> gives "a,,b" and the empty value keeps
            // its place. With n <v> children and no commas inside the values, the result has n-1
            // commas. With no children at all it is an empty string, not one empty slot.
            return values == null ? string.Empty : string.Join(",", values.Select(x => x.InnerText));
        }

        /// <summary>
        /// Parses a servicerodetailhistory document into one SRODModel per
        /// service-repair-order-history element, in document order. Any exception is logged and the
        /// records parsed before it are still returned. The result is never null: it is empty when
        /// the root or the records are missing.
        /// </summary>
        public static IReadOnlyList<SRODModel> ToSRODHistory(string xml)
        {
            // The list is created before the try block so the catch path can still return it,
            // holding whatever records were added before a failure. The same instance is handed
            // back as IReadOnlyList<SRODModel>, so the caller gets the records in the order they
            // were added. Its count always equals the number of records that ParseNode finished,
            // growing by exactly one per record.
            var items = new List<SRODModel>();


            // An exception on one record ends the loop, so the records after it are skipped, while
            // those already added are kept.
            try
            {
                // HtmlDocument is a lenient HTML parser. Element names are matched in lower case,
                // which is why every tag in ParseNode is written in lower case; malformed XML is
                // accepted rather than rejected.
                var doc = new HtmlDocument();
                // LoadHtml builds the whole node tree from the string in one pass, and the full
                // response stays in memory until the method returns. Because the parser is
                // lenient, a truncated response with unclosed elements normally loads without an
                // exception. Records whose trailing fields were cut off then come through with
                // those fields as empty strings instead of failing the call. Anything that does
                // throw while loading is caught below, and the method then returns an empty list.
                doc.LoadHtml(xml);

                // errorcode and errormessage are selected, but the values are not read anywhere in
                // this method. A document that reports an error still yields whatever records it
                // holds.
                var complete = doc.DocumentNode.SelectSingleNode("servicerodetailhistory/errorcode");
                // The ErrorLevel and ErrorMessage members that ParseNode fills come from children
                // of each record element, because its paths start with "./" relative to the
                // record. The root-level errormessage selected here is a different element and is
                // not copied into any SRODModel. An error reported only at the root therefore
                // leaves no trace in the returned records.
                var message = doc.DocumentNode.SelectSingleNode("servicerodetailhistory/errormessage");
                // The path is relative to the document node, so servicerodetailhistory must be a
                // top-level element. Under any other root no records are found and the list comes
                // back empty.
                var nodes = doc.DocumentNode.SelectNodes("servicerodetailhistory/service-repair-order-history");

                // SelectNodes returns null, not an empty collection, when nothing matches, so this
                // check is what lets an empty result come back without an exception.
                if (nodes != null)
                {
                    // Records are visited in the order they appear in the XML, and the returned
                    // list keeps that order. Only direct children of the root named
                    // service-repair-order-history are visited. A record wrapped in another
                    // element, or a record tag spelled differently, is not matched and adds
                    // nothing to the list. Element names are lower-cased on load, so how the
                    // record tag is capitalised in the source text does not affect the match.
                    foreach (var item in nodes)
                    {
                        // ParseNode reads every field relative to this record element, so fields
                        // of one record never leak into another, even though every record uses the
                        // same tag names. Missing tags come back as empty strings rather than
                        // exceptions, so an exception here is unusual. When one is thrown, this
                        // record and every later one are skipped. The two paths do not read every
                        // field the same way: payPaymentsMade is read here as joined <v> values
                        // but copied as a plain value in ToSROD, so the two can format it
                        // differently.
                        var data = ParseNode(item);
                        // The model is added only after ParseNode returns, so a record that fails
                        // partway never appears half-built in the list. Every record element
                        // yields exactly one model, even one with no recognised fields, whose
                        // members are then all empty strings. Such empty records are not filtered
                        // out and still count toward the result.
                        items.Add(data);
                    }
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed. Callers cannot tell a parse failure from
                // a response with no records, since both give an empty or partial list.
                Serilog.Log.Error(ex, "Failed to convert");
            }

            // For example, with three records where the second makes ParseNode throw, the first is
            // added, the exception is logged, and a list of one model comes back. A count of zero
            // can mean a missing root, a document with no records, or a failure while loading or
            // on the first record. The result alone does not tell these apart, so a caller that
            // needs the difference has to look at the log.
            return items;
        }
        /// <summary>
        /// Same flow as ToSRODHistory, but it reads a servicerodetailclosed root with
        /// service-repair-order-closed elements. Both record kinds are mapped by the same
        /// ParseNode, so they share one set of tag names.
        /// </summary>
        public static IReadOnlyList<SRODModel> ToSRODClosed(string xml)
        {
            // This list is built before the try block for the same reason as in ToSRODHistory: the
            // catch path returns it, holding the records finished before any failure. Each call
            // gets its own list, so results from separate calls are never mixed.
            var items = new List<SRODModel>();


            // The catch below writes through the static Serilog.Log logger, so a failure is only
            // visible if the application has configured Log.Logger. With Serilog's default logger
            // the event is discarded, and the caller simply sees fewer records or none.
            try
            {
                // A new HtmlDocument is made per call, so nothing is cached between calls. Two
                // threads converting different responses at the same time share no parse state.
                var doc = new HtmlDocument();
                // Loading reads the entire string at once, so the whole response and its node tree
                // are held in memory together. Records are not streamed one at a time. Element
                // names are folded to lower case here, which is what lets the lower-case paths
                // below match.
                doc.LoadHtml(xml);

                // As in ToSRODHistory, errorcode and errormessage are selected but never read, so
                // an error response still yields any records it holds.
                var complete = doc.DocumentNode.SelectSingleNode("servicerodetailclosed/errorcode");
                // The root-level errorcode and errormessage describe the response as a whole. The
                // ErrorLevel and ErrorMessage members of each model are read from inside each
                // closed record instead, so the two levels never mix.
                var message = doc.DocumentNode.SelectSingleNode("servicerodetailclosed/errormessage");
                // Only a servicerodetailclosed element at the top level is recognised. Passing a
                // history response here, whose root is servicerodetailhistory, matches nothing and
                // returns an empty list without logging anything. Passing a closed response to
                // ToSRODHistory behaves the same way, so the caller must pick the method that fits
                // the root.
                var nodes = doc.DocumentNode.SelectNodes("servicerodetailclosed/service-repair-order-closed");

                // When nothing matches, nodes is null and the loop is skipped, so the empty list
                // from above is returned. No log entry marks this case, unlike a thrown exception,
                // which is logged.
                if (nodes != null)
                {
                    // Each closed record is mapped and added in document order, giving one model
                    // per service-repair-order-closed element. Records are not deduplicated, so
                    // two elements with the same ronumber give two separate models.
                    foreach (var item in nodes)
                    {
                        // The same ParseNode is used as for history records, so every SRODModel
                        // member is set even when a closed record does not carry that field, and
                        // such members are empty strings. In the model, a field this record kind
                        // never sends cannot be told apart from a field that was sent empty.
                        var data = ParseNode(item);
                        // Adding only after ParseNode returns keeps a failing record out of the
                        // list. The loop then ends in the catch block, and the models added
                        // earlier are kept.
                        items.Add(data);
                    }
                }

            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, so the caller gets a possibly partial or
                // empty list and never an exception.
                Serilog.Log.Error(ex, "Failed to convert");
            }

            // Returns the list built above. It holds one model per closed record parsed, fewer if
            // an exception stopped the loop, and none for a missing root, no records, or a failure
            // while loading.
            return items;
        }
        /// <summary>
        /// Builds one SRODModel from a record element. Each member comes either from
        /// SelectAsString, which takes the plain text, or from SelectArrayAsString, which joins
        /// &lt;v&gt; children with commas. Every member ends up as a string and is never null: an
        /// absent tag gives an empty string. The helper chosen for a field decides which XML shape
        /// it reads, so changing it for one field can silently empty that field.
        /// </summary>
        internal static SRODModel ParseNode(HtmlNode item)
        {
            // Tag names must match the lower-case element names exactly. A misspelled tag does not
            // throw; that field just stays an empty string.
            return new SRODModel()
            {
                AddOnFlag = SelectAsString(item, "addonflag"),
                Address = SelectAsString(item, "address"),
                ApptDate = SelectAsString(item, "apptdate"),
                ApptFlag = SelectAsString(item, "apptflag"),
                ApptTime = SelectAsString(item, "appttime"),
                BlockAutoMsg = SelectAsString(item, "blockautomsg"),
                BookedDate = SelectAsString(item, "bookeddate"),
                BookedTime = SelectAsString(item, "bookedtime"),
                BookerNo = SelectAsString(item, "bookerno"),
                Cashier = SelectAsString(item, "cashier"),
                CityStateZip = SelectAsString(item, "citystatezip"),
                ClosedDate = SelectAsString(item, "closeddate"),
                ComebackFlag = SelectAsString(item, "comebackflag"),
                Comments = SelectAsString(item, "comments"),
                ContactEmailAddress = SelectAsString(item, "contactemailaddress"),
                ContactPhoneNumber = SelectAsString(item, "contactphonenumber"),
                CustNo = SelectAsString(item, "custno"),
                dedActualAmount = SelectArrayAsString(item, "dedactualamount"),
                dedLaborAmount = SelectArrayAsString(item, "dedlaboramount"),
                dedLaborType = SelectArrayAsString(item, "dedlabortype"),
                dedLineCodes = SelectArrayAsString(item, "dedlinecodes"),
                dedMaximumAmount = SelectArrayAsString(item, "dedmaximumamount"),
                dedMultivalueCount = SelectArrayAsString(item, "dedmultivaluecount"),
                dedPartsAmount = SelectArrayAsString(item, "dedpartsamount"),
                dedSequenceNo = SelectArrayAsString(item, "dedsequenceno"),
                DeliveryDate = SelectAsString(item, "deliverydate"),
                disAppliedBy = SelectArrayAsString(item, "disappliedby"),
                disClassOrType = SelectArrayAsString(item, "disclassortype"),
                disDebitAccountNo = SelectArrayAsString(item, "disdebitaccountno"),
                disDebitControlNo = SelectArrayAsString(item, "disdebitcontrolno"),
                disDebitTargetCo = SelectArrayAsString(item, "disdebittargetco"),
                disDesc = SelectArrayAsString(item, "disdesc"),
                disDiscountID = SelectArrayAsString(item, "disdiscountid"),
                disLaborDiscount = SelectArrayAsString(item, "dislabordiscount"),
                disLevel = SelectArrayAsString(item, "dislevel"),
                disLineCode = SelectArrayAsString(item, "dislinecode"),
                disLopSeqNo = SelectArrayAsString(item, "dislopseqno"),
                disManagerOverride = SelectArrayAsString(item, "dismanageroverride"),
                disMultivalueCount = SelectArrayAsString(item, "dismultivaluecount"),
                disOriginalDiscount = SelectArrayAsString(item, "disoriginaldiscount"),
                disOverrideAmount = SelectArrayAsString(item, "disoverrideamount"),
                disOverrideGPAmount = SelectArrayAsString(item, "disoverridegpamount"),
                disOverrideGPPercent = SelectArrayAsString(item, "disoverridegppercent"),
                disOverridePercent = SelectArrayAsString(item, "disoverridepercent"),
                disOverrideTarget = SelectArrayAsString(item, "disoverridetarget"),
                disPartsDiscount = SelectArrayAsString(item, "dispartsdiscount"),
                disSequenceNo = SelectArrayAsString(item, "dissequenceno"),
                disTotalDiscount = SelectAsString(item, "distotaldiscount"),
                disUserID = SelectArrayAsString(item, "disuserid"),
                EmailAddress = SelectArrayAsString(item, "emailaddress"),
                EmailDesc = SelectArrayAsString(item, "emaildesc"),
                EmailMultivalueCount = SelectAsString(item, "emailmultivaluecount"),
                ErrorLevel = SelectAsString(item, "errorlevel"),
                ErrorMessage = SelectAsString(item, "errormessage"),
                EstComplDate = SelectAsString(item, "estcompldate"),
                EstComplTime = SelectAsString(item, "estcompltime"),
                feeCost = SelectArrayAsString(item, "feecost"),
                feeFeeID = SelectArrayAsString(item, "feefeeid"),
                feeLaborType = SelectArrayAsString(item, "feelabortype"),
                feeLineCode = SelectArrayAsString(item, "feelinecode"),
                feeLOPorPartFlag = SelectArrayAsString(item, "feeloporpartflag"),
                feeLOPorPartSeqNo = SelectArrayAsString(item, "feeloporpartseqno"),
                feeMcdPercentage = SelectArrayAsString(item, "feemcdpercentage"),
                feeMultivalueCount = SelectArrayAsString(item, "feemultivaluecount"),
                feeOpCode = SelectArrayAsString(item, "feeopcode"),
                feeOpCodeDesc = SelectArrayAsString(item, "feeopcodedesc"),
                feeSale = SelectArrayAsString(item, "feesale"),
                feeSequenceNo = SelectArrayAsString(item, "feesequenceno"),
                feeType = SelectArrayAsString(item, "feetype"),
                HasCustPayFlag = SelectAsString(item, "hascustpayflag"),
                HasIntPayFlag = SelectAsString(item, "hasintpayflag"),
                HasWarrPayFlag = SelectAsString(item, "haswarrpayflag"),
                HostItemID = SelectAsString(item, "hostitemid"),
                hrsActualHours = SelectArrayAsString(item, "hrsactualhours"),
                hrsCost = SelectArrayAsString(item, "hrscost"),
                hrsFlagHours = SelectArrayAsString(item, "hrsflaghours"),
                hrsHourType = SelectArrayAsString(item, "hrshourtype"),
                hrsLaborType = SelectArrayAsString(item, "hrslabortype"),
                hrsLineCode = SelectArrayAsString(item, "hrslinecode"),
                hrsMcdPercentage = SelectArrayAsString(item, "hrsmcdpercentage"),
                hrsMultivalueCount = SelectArrayAsString(item, "hrsmultivaluecount"),
                hrsOtherHours = SelectArrayAsString(item, "hrsotherhours"),
                hrsPercentage = SelectArrayAsString(item, "hrspercentage"),
                hrsSale = SelectArrayAsString(item, "hrssale"),
                hrsSequenceNo = SelectArrayAsString(item, "hrssequenceno"),
                hrsSoldHours = SelectArrayAsString(item, "hrssoldhours"),
                hrsTechNo = SelectArrayAsString(item, "hrstechno"),
                hrsTimeCardHours = SelectArrayAsString(item, "hrstimecardhours"),
                LastServiceDate = SelectAsString(item, "lastservicedate"),
                lbrActualHours = SelectArrayAsString(item, "lbractualhours"),
                lbrComebackFlag = SelectArrayAsString(item, "lbrcomebackflag"),
                lbrComebackRO = SelectArrayAsString(item, "lbrcomebackro"),
                lbrComebackSA = SelectArrayAsString(item, "lbrcomebacksa"),
                lbrComebackTech = SelectArrayAsString(item, "lbrcomebacktech"),
                lbrCost = SelectArrayAsString(item, "lbrcost"),
                lbrFlagHours = SelectArrayAsString(item, "lbrflaghours"),
                lbrForcedShopCharge = SelectArrayAsString(item, "lbrforcedshopcharge"),
                lbrLaborType = SelectArrayAsString(item, "lbrlabortype"),
                lbrLineCode = SelectArrayAsString(item, "lbrlinecode"),
                lbrMcdPercentage = SelectArrayAsString(item, "lbrmcdpercentage"),
                lbrMultivalueCount = SelectAsString(item, "lbrmultivaluecount"),
                lbrOpCode = SelectArrayAsString(item, "lbropcode"),
                lbrOpCodeDesc = SelectArrayAsString(item, "lbropcodedesc"),
                lbrOperationType = SelectArrayAsString(item, "lbroperationtype"),
                lbrOtherHours = SelectArrayAsString(item, "lbrotherhours"),
                lbrSale = SelectArrayAsString(item, "lbrsale"),
                lbrSequenceNo = SelectArrayAsString(item, "lbrsequenceno"),
                lbrSoldHours = SelectArrayAsString(item, "lbrsoldhours"),
                lbrTechNo = SelectArrayAsString(item, "lbrtechno"),
                lbrTimeCardHours = SelectArrayAsString(item, "lbrtimecardhours"),
                LicenseNumber = SelectAsString(item, "licensenumber"),
                linActualWork = SelectArrayAsString(item, "linactualwork"),
                linAddOnFlag = SelectArrayAsString(item, "linaddonflag"),
                linBookerNo = SelectArrayAsString(item, "linbookerno"),
                linCampaignCode = SelectArrayAsString(item, "lincampaigncode"),
                linCause = SelectArrayAsString(item, "lincause"),
                linComebackFlag = SelectArrayAsString(item, "lincomebackflag"),
                linComplaintCode = SelectArrayAsString(item, "lincomplaintcode"),
                linDispatchCode = SelectArrayAsString(item, "lindispatchcode"),
                linEstDuration = SelectArrayAsString(item, "linestduration"),
                linLineCode = SelectArrayAsString(item, "linlinecode"),
                linMultivalueCount = SelectArrayAsString(item, "linmultivaluecount"),
                linServiceRequest = SelectArrayAsString(item, "linservicerequest"),
                linStatusCode = SelectArrayAsString(item, "linstatuscode"),
                linStatusDesc = SelectArrayAsString(item, "linstatusdesc"),
                linStoryEmployeeNo = SelectArrayAsString(item, "linstoryemployeeno"),
                linStorySequenceNo = SelectArrayAsString(item, "linstorysequenceno"),
                linStoryText = SelectArrayAsString(item, "linstorytext"),
                LotLocation = SelectAsString(item, "lotlocation"),
                Make = SelectAsString(item, "make"),
                MakeDesc = SelectAsString(item, "makedesc"),
                Mileage = SelectAsString(item, "mileage"),
                MileageLastVisit = SelectAsString(item, "mileagelastvisit"),
                MileageOut = SelectAsString(item, "mileageout"),
                mlsCost = SelectArrayAsString(item, "mlscost"),
                mlsLaborType = SelectArrayAsString(item, "mlslabortype"),
                mlsLineCode = SelectArrayAsString(item, "mlslinecode"),
                mlsMcdPercentage = SelectArrayAsString(item, "mlsmcdpercentage"),
                mlsMultivalueCount = SelectAsString(item, "mlsmultivaluecount"),
                mlsOpCode = SelectArrayAsString(item, "mlsopcode"),
                mlsOpCodeDesc = SelectArrayAsString(item, "mlsopcodedesc"),
                mlsSale = SelectArrayAsString(item, "mlssale"),
                mlsSequenceNo = SelectArrayAsString(item, "mlssequenceno"),
                mlsType = SelectArrayAsString(item, "mlstype"),
                Model = SelectAsString(item, "model"),
                ModelDesc = SelectAsString(item, "modeldesc"),
                Name1 = SelectAsString(item, "name1"),
                Name2 = SelectAsString(item, "name2"),
                OpenDate = SelectAsString(item, "opendate"),
                OpenTime = SelectAsString(item, "opentime"),
                OrigPromisedDate = SelectAsString(item, "origpromiseddate"),
                OrigPromisedTime = SelectAsString(item, "origpromisedtime"),
                OrigWaiterFlag = SelectAsString(item, "origwaiterflag"),
                payCPTotal = SelectArrayAsString(item, "paycptotal"),
                payInsuranceFlag = SelectArrayAsString(item, "payinsuranceflag"),
                payMultivalueCount = SelectArrayAsString(item, "paymultivaluecount"),
                payPaymentAmount = SelectArrayAsString(item, "paypaymentamount"),
                payPaymentCode = SelectArrayAsString(item, "paypaymentcode"),
                payPaymentsMade = SelectArrayAsString(item, "paypaymentsmade"),
                PhoneDesc = SelectArrayAsString(item, "phonedesc"),
                PhoneExt = SelectArrayAsString(item, "phoneext"),
                PhoneMultivalueCount = SelectAsString(item, "phonemultivaluecount"),
                PhoneNumber = SelectArrayAsString(item, "phonenumber"),
                PostedDate = SelectAsString(item, "posteddate"),
                PriorityValue = SelectAsString(item, "priorityvalue"),
                PromisedDate = SelectAsString(item, "promiseddate"),
                PromisedTime = SelectAsString(item, "promisedtime"),
                prtBin1 = SelectArrayAsString(item, "prtbin1"),
                prtClass = SelectArrayAsString(item, "prtclass"),
                prtComp = SelectArrayAsString(item, "prtcomp"),
                prtCompLineCode = SelectArrayAsString(item, "prtcomplinecode"),
                prtCoreCost = SelectArrayAsString(item, "prtcorecost"),
                prtCoreSale = SelectArrayAsString(item, "prtcoresale"),
                prtCost = SelectArrayAsString(item, "prtcost"),
                prtDesc = SelectArrayAsString(item, "prtdesc"),
                prtEmployeeNo = SelectArrayAsString(item, "prtemployeeno"),
                prtExtendedCost = SelectArrayAsString(item, "prtextendedcost"),
                prtExtendedSale = SelectArrayAsString(item, "prtextendedsale"),
                prtLaborSequenceNo = SelectArrayAsString(item, "prtlaborsequenceno"),
                prtLaborType = SelectArrayAsString(item, "prtlabortype"),
                prtLineCode = SelectArrayAsString(item, "prtlinecode"),
                prtList = SelectArrayAsString(item, "prtlist"),
                prtMcdPercentage = SelectArrayAsString(item, "prtmcdpercentage"),
                prtMultivalueCount = SelectArrayAsString(item, "prtmultivaluecount"),
                prtOutsideSalesmanNo = SelectArrayAsString(item, "prtoutsidesalesmanno"),
                prtPartNo = SelectArrayAsString(item, "prtpartno"),
                prtQtyBackordered = SelectArrayAsString(item, "prtqtybackordered"),
                prtQtyFilled = SelectArrayAsString(item, "prtqtyfilled"),
                prtQtyOnHand = SelectArrayAsString(item, "prtqtyonhand"),
                prtQtyOrdered = SelectArrayAsString(item, "prtqtyordered"),
                prtQtySold = SelectArrayAsString(item, "prtqtysold"),
                prtSale = SelectArrayAsString(item, "prtsale"),
                prtSequenceNo = SelectArrayAsString(item, "prtsequenceno"),
                prtSource = SelectArrayAsString(item, "prtsource"),
                prtSpecialStatus = SelectArrayAsString(item, "prtspecialstatus"),
                prtUnitServiceCharge = SelectArrayAsString(item, "prtunitservicecharge"),
                punAlteredFlag = SelectArrayAsString(item, "punalteredflag"),
                punDuration = SelectArrayAsString(item, "punduration"),
                punLineCode = SelectArrayAsString(item, "punlinecode"),
                punMultivalueCount = SelectArrayAsString(item, "punmultivaluecount"),
                punTechNo = SelectArrayAsString(item, "puntechno"),
                punTimeOff = SelectArrayAsString(item, "puntimeoff"),
                punTimeOn = SelectArrayAsString(item, "puntimeon"),
                punWorkDate = SelectArrayAsString(item, "punworkdate"),
                punWorkType = SelectArrayAsString(item, "punworktype"),
                PurchaseOrderNo = SelectAsString(item, "purchaseorderno"),
                rapApptID = SelectArrayAsString(item, "rapapptid"),
                rapMultivalueCount = SelectArrayAsString(item, "rapmultivaluecount"),
                Remarks = SelectAsString(item, "remarks"),
                RentalFlag = SelectAsString(item, "rentalflag"),
                RONumber = SelectAsString(item, "ronumber"),
                ServiceAdvisor = SelectAsString(item, "serviceadvisor"),
                SoldByDealerFlag = SelectAsString(item, "soldbydealerflag"),
                SpecialCustFlag = SelectAsString(item, "specialcustflag"),
                StatusCode = SelectAsString(item, "statuscode"),
                StatusDesc = SelectAsString(item, "statusdesc"),
                TagNo = SelectAsString(item, "tagno"),
                totActualHours = SelectArrayAsString(item, "totactualhours"),
                totCoreCost = SelectArrayAsString(item, "totcorecost"),
                totCoreSale = SelectArrayAsString(item, "totcoresale"),
                totDiscount = SelectArrayAsString(item, "totdiscount"),
                totFlagHours = SelectArrayAsString(item, "totflaghours"),
                totForcedShopCharge = SelectArrayAsString(item, "totforcedshopcharge"),
                totLaborCost = SelectArrayAsString(item, "totlaborcost"),
                totLaborCount = SelectArrayAsString(item, "totlaborcount"),
                totLaborDiscount = SelectArrayAsString(item, "totlabordiscount"),
                totLaborSale = SelectArrayAsString(item, "totlaborsale"),
                totLaborSalePostDed = SelectArrayAsString(item, "totlaborsalepostded"),
                totLocalTax = SelectArrayAsString(item, "totlocaltax"),
                totLubeCost = SelectArrayAsString(item, "totlubecost"),
                totLubeCount = SelectArrayAsString(item, "totlubecount"),
                totLubeSale = SelectArrayAsString(item, "totlubesale"),
                totMiscCost = SelectArrayAsString(item, "totmisccost"),
                totMiscCount = SelectArrayAsString(item, "totmisccount"),
                totMiscSale = SelectArrayAsString(item, "totmiscsale"),
                totMultivalueCount = SelectArrayAsString(item, "totmultivaluecount"),
                totOtherHours = SelectArrayAsString(item, "tototherhours"),
                totPartsCost = SelectArrayAsString(item, "totpartscost"),
                totPartsCount = SelectArrayAsString(item, "totpartscount"),
                totPartsDiscount = SelectArrayAsString(item, "totpartsdiscount"),
                totPartsSale = SelectArrayAsString(item, "totpartssale"),
                totPartsSalePostDed = SelectArrayAsString(item, "totpartssalepostded"),
                totPayType = SelectArrayAsString(item, "totpaytype"),
                totRoCost = SelectArrayAsString(item, "totrocost"),
                totRoSale = SelectArrayAsString(item, "totrosale"),
                totRoSalePostDed = SelectArrayAsString(item, "totrosalepostded"),
                totRoTax = SelectArrayAsString(item, "totrotax"),
                totShopChargeCost = SelectArrayAsString(item, "totshopchargecost"),
                totShopChargeSale = SelectArrayAsString(item, "totshopchargesale"),
                totSoldHours = SelectArrayAsString(item, "totsoldhours"),
                totStateTax = SelectArrayAsString(item, "totstatetax"),
                totSubletCost = SelectArrayAsString(item, "totsubletcost"),
                totSubletCount = SelectArrayAsString(item, "totsubletcount"),
                totSubletSale = SelectArrayAsString(item, "totsubletsale"),
                totSupp2Tax = SelectArrayAsString(item, "totsupp2tax"),
                totSupp3Tax = SelectArrayAsString(item, "totsupp3tax"),
                totSupp4Tax = SelectArrayAsString(item, "totsupp4tax"),
                totTimeCardHours = SelectArrayAsString(item, "tottimecardhours"),
                VehicleColor = SelectAsString(item, "vehiclecolor"),
                VehID = SelectAsString(item, "vehid"),
                VIN = SelectAsString(item, "vin"),
                VoidedDate = SelectAsString(item, "voideddate"),
                WaiterFlag = SelectAsString(item, "waiterflag"),
                warAuthorizationCode = SelectArrayAsString(item, "warauthorizationcode"),
                warClaimType = SelectArrayAsString(item, "warclaimtype"),
                warConditionCode = SelectArrayAsString(item, "warconditioncode"),
                warFailedPartNo = SelectArrayAsString(item, "warfailedpartno"),
                warFailedPartsCount = SelectArrayAsString(item, "warfailedpartscount"),
                warFailureCode = SelectArrayAsString(item, "warfailurecode"),
                warLaborSequenceNo = SelectArrayAsString(item, "warlaborsequenceno"),
                warLineCode = SelectArrayAsString(item, "warlinecode"),
                warMultivalueCount = SelectArrayAsString(item, "warmultivaluecount"),
                Year = SelectAsString(item, "year"),
                Zip = SelectAsString(item, "zip")
              
            };

        }

    }
}
