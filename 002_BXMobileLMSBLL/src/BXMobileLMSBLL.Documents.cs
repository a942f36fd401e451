/*
 * Each public method serves one mobile-client request. It resolves a connection-parameter object
 * and a business-transactions object from two lookups keyed by the request's authentication
 * context, then hands the work to that business object. Posting methods pass a list of head codes
 * through and return the business layer's integer list unchanged. Read methods fetch
 * mobile-transaction entry, head or line rows and often reshape them, by dividing quantities,
 * collecting distinct head codes or counting lines per head. They then pass the rows to
 * myDataConverter to build the service data contracts. Most list readers return null, not an empty
 * list, when the business layer yields no rows.
 */
using BLServicesBaseInterfaces;
using BxDALforADONET;
using BxDALInterfaces;
using BxMobileLMSBusinessLogicTransactions;
using BxMobileLMSDataSets;
using BxServiceCommon.Data;
using BXMobileLMSData.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using BxLibCore;
using MobileTransactionEntryRow = BxMobileLMSDataSets.BxMobileLMSDataSet.MobileTransactionEntryRow;
using MobileTransactionHeadRow = BxMobileLMSDataSets.BxMobileLMSDataSet.MobileTransactionHeadRow;
using MobileTransactionLineRow = BxMobileLMSDataSets.BxMobileLMSDataSet.MobileTransactionLineRow;

namespace BXMobileLMSBLL
{
    public partial class BXMobileLMSBLL : BXMobileLMSServices.ILMSServices
    {
        #region Methods for Posting Documents
        /// <summary>
        /// Passes its arguments through, converting the document-type enum to the integer form the
        /// business layer expects with VVDocumentType.ToInt, and returns the business layer's
        /// string as is.
        /// </summary>
        public string GenerateSerialNumber(BLRequestContext request, int empId, string terminalId, VVDocumentType.VVDocumentTypeEnum docType, int baseDocEntry, int docLine, string itemCode)
        {
            // Both lookups use the same authentication context, so the connection parameters and
            // the business object belong to the same caller. Every method below opens with this
            // same pair of lookups.
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.UserQueries_GetNewSerialNumber(sess, empId, terminalId, VVDocumentType.ToInt(docType), baseDocEntry, docLine, itemCode);
        }

        /// <summary>
        /// Delegates to the business layer with the employee and document entry and returns its
        /// string result unchanged.
        /// </summary>
        public string GenerateDeliveryPackageNumber(BLRequestContext request, int empID, int docEntry)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.UserQueries_GetNewDeliveryPackageNumber(sess, empID, docEntry);
        }

        /// <summary>
        /// The business layer's raw pricing result is not returned directly; myDataConverter turns
        /// it into the service-level pricing contract.
        /// </summary>
        public BXMobileLMSData.InventoryTransactionPricingParameters GetInventoryTransactionPricing(BLRequestContext request, int empID, string warehouseCode, string itemCode, bool isIssue)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return this.myDataConverter.GetInventoryTransactionPricing(bll.UserQueries_GetInventoryTransactionPricing(sess, empID, warehouseCode, itemCode, isIssue));
        }

        /// <summary>
        /// The serial-number row found by item code and serial number is converted by
        /// myDataConverter into the service master contract.
        /// </summary>
        public BXMobileLMSData.SerialNumberMaster GetSerialNumber(BLRequestContext request, string itemCode, string serialNumber)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return this.myDataConverter.GetSerialNumberMaster(bll.SerialNumbers_GetByItemCodeAndSerialNumber(sess, itemCode, serialNumber));
        }

        /// <summary>
        /// Null and empty input both yield a new empty dictionary, never null, so callers can pass
        /// the result straight to the posting methods below.
        /// </summary>
        public Dictionary<string, object> ConvertToDictFromNamedParameters(List<BXMobileLMSData.UserFieldNamedParameter> userFields)
        {
            Dictionary<string, object> dUserFieldsByFieldNames = new Dictionary<string, object>();
            if (userFields == null || userFields.Count == 0)
                return dUserFieldsByFieldNames;
            else
            {
                UserQueryNamedParameter np;
                foreach (BXMobileLMSData.UserFieldNamedParameter up in userFields)
                {
                    // Each incoming parameter is copied into a UserQueryNamedParameter because
                    // that is the type UserQueryNamedParameterUtil.DeserializeValue accepts; it
                    // uses Type and Value to produce the typed object stored in the dictionary.
                    np = new UserQueryNamedParameter()
                    {
                        Name = up.Name,
                        Type = up.Type,
                        Value = up.Value
                    };
                    // Dictionary.Add throws on a repeated key, so two user fields with the same
                    // Name make the whole conversion fail. For example, the list [U_A, U_B, U_A]
                    // throws on the third entry, and nothing is returned.
                    dUserFieldsByFieldNames.Add(np.Name, UserQueryNamedParameterUtil.DeserializeValue(np));
                }
                return dUserFieldsByFieldNames;
            }
        }

        /// <summary>
        /// The business layer returns the list of integers, and this method passes it on unchanged.
        /// The fourth argument is passed as null here, in PostGoodsIssues and in
        /// PostGoodsReceiptPOs.
        /// </summary>
        public List<int> PostGoodsReceipts(BLRequestContext request, List<string> headCodes, int empId, Dictionary<string, object> userFields, int branchId)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.GoodsReceipts_Post(sess, headCodes, empId, null, userFields, branchId);
        }

        public List<int> PostGoodsIssues(BLRequestContext request, List<string> headCodes, int empId, Dictionary<string, object> userFields, int branchId)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.GoodsIssues_Post(sess, headCodes, empId, null, userFields, branchId);
        }

        /// <summary>
        /// Unlike the other posting methods, this one also forwards freeGRPO. It also adds a
        /// price-calculation flag read from configuration.
        /// </summary>
        public List<int> PostGoodsReceiptPOs(BLRequestContext request, List<string> headCodes, int empId, bool freeGRPO, Dictionary<string, object> userFields, int branchId)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            // The flag is read from configuration on every call, with false passed as the
            // fallback, so a configuration change affects the next posting without a restart.
            bool calculatePrice = bll.GetConfigValueBool(sess, "BXCUVTD", false);
            return bll.GoodsReceiptPOs_Post(sess, headCodes, empId, null, freeGRPO, userFields, branchId, calculatePrice);
        }

        /// <summary>
        /// Uses the business layer's PostForHeadCodes entry point, which takes the user-field
        /// dictionary but no null placeholder argument.
        /// </summary>
        public List<int> PostIssueForProduction(BLRequestContext request, List<string> headCodes, int empId, Dictionary<string, object> userFields, int branchId)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.IssueForProduction_PostForHeadCodes(sess, headCodes, empId, userFields, branchId);
        }

        /// <summary>
        /// Unlike most posting methods here, this one takes no user-field dictionary; only head
        /// codes, employee and branch are forwarded.
        /// </summary>
        public List<int> PostReturnComponents(BLRequestContext request, List<string> headCodes, int empId, int branchId)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.ReturnComponents_PostForHeadCodes(sess, headCodes, empId, branchId);
        }

        /// <summary>
        /// Forwards head codes, employee, user fields and branch to the receipt posting and returns
        /// its integer list.
        /// </summary>
        public List<int> PostReceiptFromProduction(BLRequestContext request, List<string> headCodes, int empId, Dictionary<string, object> userFields, int branchId)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.ReceiptFromProductions_PostForHeadCodes(sess, headCodes, empId, userFields, branchId);
        }

        /// <summary>
        /// Same shape as PostReceiptFromProduction, but it goes to the sales-return posting.
        /// </summary>
        public List<int> PostSalesReturn(BLRequestContext request, List<string> headCodes, int empId, Dictionary<string, object> userFields, int branchId)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.SalesReturns_PostForHeadCodes(sess, headCodes, empId, userFields, branchId);
        }

        /// <summary>
        /// Like PostReturnComponents, this method forwards no user fields to the credit-note
        /// posting.
        /// </summary>
        public List<int> PostCreditNote(BLRequestContext request, List<string> headCodes, int empId, int branchId)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.CreditNotes_PostForHeadCodes(sess, headCodes, empId, branchId);
        }
        #endregion Methods for Posting Documents




        /// <summary>
        /// Looks the pick list up by its absolute entry and converts the row data into the service
        /// PickList contract.
        /// </summary>
        public BXMobileLMSData.PickList GetPickList(BLRequestContext request, int absEntry)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return this.myDataConverter.GetPickList(bll.PickLists_GetByAbsEntry(sess, absEntry));
        }

        /// <summary>
        /// Fetches all entries under one head code. It returns null instead of an empty list when
        /// the business layer gives null or no rows.
        /// </summary>
        public List<BXMobileLMSData.BinLocationStock> GetMobileTransactionsConvertedToStocks(BLRequestContext request, string headCode)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionEntryRow> rows = bll.MobileTransactionEntries_GetForDocHead(sess, headCode);
            if (rows != null && rows.Count > 0)
                return this.myDataConverter.ConvertMobileTransactionEntriesToBinLocationStockList(rows);
            else
                return null;
        }

        /// <summary>
        /// Reads entries for a base document line rather than a line code. No quantity conversion
        /// is applied here, unlike the transfer readers further down.
        /// </summary>
        public List<BXMobileLMSData.BinLocationStockNormal> GetMobileTransactionsConvertedToNormalStocks(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            // The two flags before the last choose the entry kind. They are false,false in this
            // normal variant, false,true in the serial variant and true,false in the batch
            // variant. The last flag is true in all three.
            List<MobileTransactionEntryRow> rows = bll.MobileTransactionEntries_GetForDocLine(sess, baseDocEntry, baseLineNumber, baseDocType, docType, false, false, true);
            if (rows != null && rows.Count > 0)
                return this.myDataConverter.ConvertMobileTransactionEntriesToBinLocationStockNormalList(rows);
            else
                return null;
        }

        /// <summary>
        /// Same query as the normal variant but with the serial flag set. The rows go to the serial
        /// stock converter.
        /// </summary>
        public List<BXMobileLMSData.BinLocationStockSerial> GetMobileTransactionsConvertedToSerialStocks(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionEntryRow> rows = bll.MobileTransactionEntries_GetForDocLine(sess, baseDocEntry, baseLineNumber, baseDocType, docType, false, true, true);
            if (rows != null && rows.Count > 0)
                return this.myDataConverter.ConvertMobileTransactionEntriesToBinLocationStockSerialList(rows);
            else
                return null;
        }

        /// <summary>
        /// Same query with the batch flag set. The rows go to the batch stock converter.
        /// </summary>
        public List<BXMobileLMSData.BinLocationStockBatch> GetMobileTransactionsConvertedToBatchStocks(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionEntryRow> rows = bll.MobileTransactionEntries_GetForDocLine(sess, baseDocEntry, baseLineNumber, baseDocType, docType, true, false, true);
            if (rows != null && rows.Count > 0)
                return this.myDataConverter.ConvertMobileTransactionEntriesToBinLocationStockBatchList(rows);
            else
                return null;
        }

        /// <summary>
        /// This line-code overload returns the stored quantities untouched. The serial and batch
        /// line-code overloads below divide them first.
        /// </summary>
        public List<BXMobileLMSData.BinLocationStockNormal> GetMobileTransactionsConvertedToNormalStocks(BLRequestContext request, string lineCode)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionEntryRow> rows = bll.MobileTransactionEntries_GetForDocLine(sess, lineCode, true);
            if (rows != null && rows.Count > 0)
                return this.myDataConverter.ConvertMobileTransactionEntriesToBinLocationStockNormalList(rows);
            else
                return null;
        }

        /// <summary>
        /// Looks entries up by line code and divides each quantity before building serial stock
        /// items.
        /// </summary>
        public List<BXMobileLMSData.BinLocationStockSerial> GetMobileTransactionsConvertedToSerialStocks(BLRequestContext request, string lineCode)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionEntryRow> rows = bll.MobileTransactionEntries_GetForDocLine(sess, lineCode, true);
            if (rows == null || rows.Count < 1)
                return null;
            else
            {
                // The divisor comes from NumPerMsr_GetForDocLine called with NULL_Int entry and
                // line and document type None, so it depends on neither the row nor the line code.
                // It is still fetched again for each row. The rows are changed in place: with a
                // divisor of 6, a stored quantity of 12 reaches the converter as 2.
                foreach (MobileTransactionEntryRow laRow in rows)
                    laRow.Quantity = laRow.Quantity / bll.NumPerMsr_GetForDocLine(sess, BxCoreUtility.NULL_Int, BxCoreUtility.NULL_Int, VVDocumentType.ToInt(VVDocumentType.VVDocumentTypeEnum.None));

                return this.myDataConverter.ConvertMobileTransactionEntriesToBinLocationStockSerialList(rows);
            }
        }

        /// <summary>
        /// Looks entries up by line code and divides each quantity before building batch stock
        /// items.
        /// </summary>
        public List<BXMobileLMSData.BinLocationStockBatch> GetMobileTransactionsConvertedToBatchStocks(BLRequestContext request, string lineCode)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionEntryRow> rows = bll.MobileTransactionEntries_GetForDocLine(sess, lineCode, true);
            if (rows == null || rows.Count < 1)
                return null;
            else
            {
                // The same row-independent divisor as in the serial overload is applied to each
                // row in place before conversion.
                foreach (MobileTransactionEntryRow laRow in rows)
                    laRow.Quantity = laRow.Quantity / bll.NumPerMsr_GetForDocLine(sess, BxCoreUtility.NULL_Int, BxCoreUtility.NULL_Int, VVDocumentType.ToInt(VVDocumentType.VVDocumentTypeEnum.None));

                return this.myDataConverter.ConvertMobileTransactionEntriesToBinLocationStockBatchList(rows);
            }
        }

        /// <summary>
        /// Divides each entry's quantity by the value for the given base document line. It then
        /// loads the heads those entries belong to, so the converter can combine entry and head
        /// data into transfer items.
        /// </summary>
        public List<BXMobileLMSData.BinStockTransferNormal> GetMobileTransactionsConvertedToNormalTransfers(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionEntryRow> rows = bll.MobileTransactionEntries_GetForDocLine(sess, baseDocEntry, baseLineNumber, baseDocType, docType, false, false, true);
            if (rows == null || rows.Count < 1)
                return null;
            else
            {
                List<string> lHeadCodes = new List<string>();
                foreach (MobileTransactionEntryRow laRow in rows)

                {
                    // The divisor is computed from the base entry, line and base type, which are
                    // the same for every row. So every row is scaled by one factor, re-fetched on
                    // each pass; for example, 10 with a factor of 5 becomes 2.
                    laRow.Quantity = laRow.Quantity / bll.NumPerMsr_GetForDocLine(sess, baseDocEntry, baseLineNumber, baseDocType);

                    // Keeps head codes distinct in first-seen order. Rows with heads A, B, A give
                    // [A, B], so each head is queried only once.
                    if (!lHeadCodes.Contains(laRow.HeadCode))
                        lHeadCodes.Add(laRow.HeadCode);
                }

                // All the needed heads are fetched in one query for the collected codes. The
                // converter gets both lists, so it can match each entry to its head by code.
                List<MobileTransactionHeadRow> lHeadRows = bll.MobileTransactionHeads_QueryForHeadCodes(sess, lHeadCodes, true, false, false);
                return this.myDataConverter.ConvertMobileTransactionEntriesToBinStockTransferNormalList(rows, lHeadRows);
            }
        }

        /// <summary>
        /// Same steps as the normal transfer reader, but the query uses the batch flag and the rows
        /// go to the batch transfer converter.
        /// </summary>
        public List<BXMobileLMSData.BinStockTransferBatch> GetMobileTransactionsConvertedToBatchTransfers(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionEntryRow> rows = bll.MobileTransactionEntries_GetForDocLine(sess, baseDocEntry, baseLineNumber, baseDocType, docType, true, false, true);
            if (rows == null || rows.Count < 1)
                return null;
            else
            {
                List<string> lHeadCodes = new List<string>();
                foreach (MobileTransactionEntryRow laRow in rows)

                {
                    // The same per-base-line divisor is applied to each batch entry in place.
                    laRow.Quantity = laRow.Quantity / bll.NumPerMsr_GetForDocLine(sess, baseDocEntry, baseLineNumber, baseDocType);

                    if (!lHeadCodes.Contains(laRow.HeadCode))
                        lHeadCodes.Add(laRow.HeadCode);
                }

                // The distinct head codes of the batch entries drive a single head query used by
                // the batch transfer converter.
                List<MobileTransactionHeadRow> lHeadRows = bll.MobileTransactionHeads_QueryForHeadCodes(sess, lHeadCodes, true, false, false);
                return this.myDataConverter.ConvertMobileTransactionEntriesToBinStockTransferBatchList(rows, lHeadRows);
            }
        }

        /// <summary>
        /// Same steps again, with the serial flag set and the serial transfer converter used.
        /// </summary>
        public List<BXMobileLMSData.BinStockTransferSerial> GetMobileTransactionsConvertedToSerialTransfers(BLRequestContext request, int baseDocEntry, int baseLineNumber, int baseDocType, int docType)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionEntryRow> rows = bll.MobileTransactionEntries_GetForDocLine(sess, baseDocEntry, baseLineNumber, baseDocType, docType, false, true, true);
            if (rows == null || rows.Count < 1)
                return null;
            else
            {
                List<string> lHeadCodes = new List<string>();
                foreach (MobileTransactionEntryRow laRow in rows)

                {
                    // The same per-base-line divisor is applied to each serial entry in place.
                    laRow.Quantity = laRow.Quantity / bll.NumPerMsr_GetForDocLine(sess, baseDocEntry, baseLineNumber, baseDocType);

                    if (!lHeadCodes.Contains(laRow.HeadCode))
                        lHeadCodes.Add(laRow.HeadCode);
                }

                // The heads for the serial entries are loaded once for all collected codes and
                // passed to the serial transfer converter.
                List<MobileTransactionHeadRow> lHeadRows = bll.MobileTransactionHeads_QueryForHeadCodes(sess, lHeadCodes, true, false, false);
                return this.myDataConverter.ConvertMobileTransactionEntriesToBinStockTransferSerialList(rows, lHeadRows);
            }
        }

        /// <summary>
        /// Returns the business layer's answer for this item and serial number without further
        /// checks.
        /// </summary>
        public bool IsSerialPreparedToBeCreated(BLRequestContext request, string itemCode, string serialNumber)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.MobileTransactionEntries_IsSerialPrepared(sess, itemCode, serialNumber);
        }

        /// <summary>
        /// Converts the enum to an integer and passes the fixed flags true,false together with
        /// forByProducts. The head code string comes back unchanged.
        /// </summary>
        public string GetHeadCodeForProductionOrder(BLRequestContext request, int baseDocEntry, VVDocumentType.VVDocumentTypeEnum docType, bool forByProducts)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.MobileTransactionHead_GetHeadCodeForProductionOrder(sess, baseDocEntry, VVDocumentType.ToInt(docType), true, false, forByProducts);
        }

        /// <summary>
        /// Passes the same fixed true,false flags as the other head-code lookups and returns the
        /// business layer's head code.
        /// </summary>
        public string GetHeadCodeForPurchaseOrder(BLRequestContext request, int baseDocEntry)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.MobileTransactionHead_GetHeadCodeForPurchaseOrder(sess, baseDocEntry, true, false);
        }

        /// <summary>
        /// Same pattern as the purchase-order lookup, for the base entry of the reserve invoice.
        /// </summary>
        public string GetHeadCodeForAPReserveInvoice(BLRequestContext request, int baseDocEntry)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.MobileTransactionHead_GetHeadCodeForAPReserveInvoice(sess, baseDocEntry, true, false);
        }

        /// <summary>
        /// Unlike the production-order lookup, docType arrives here as a plain integer and is
        /// forwarded without conversion. The two sales-order flags follow the fixed true,false
        /// pair.
        /// </summary>
        public string GetHeadCodeForSalesOrder(BLRequestContext request, int baseDocEntry, int docType, bool forSOBatchTransfer, bool forBatchDelivery)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.MobileTransactionHead_GetHeadCodeForSalesOrder(sess, baseDocEntry, docType, true, false, forSOBatchTransfer, forBatchDelivery);
        }

        /// <summary>
        /// Same fixed-flag pattern, applied to the AR reserve invoice lookup.
        /// </summary>
        public string GetHeadCodeForARReserveInvoice(BLRequestContext request, int baseDocEntry)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.MobileTransactionHead_GetHeadCodeForARReserveInvoice(sess, baseDocEntry, true, false);
        }

        /// <summary>
        /// Same fixed-flag pattern, applied to the sales-return lookup.
        /// </summary>
        public string GetHeadCodeForSalesReturn(BLRequestContext request, int baseDocEntry)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.MobileTransactionHead_GetHeadCodeForSalesReturn(sess, baseDocEntry, true, false);
        }

        /// <summary>
        /// Same fixed-flag pattern, applied to the credit-note lookup.
        /// </summary>
        public string GetHeadCodeForCreditNote(BLRequestContext request, int baseDocEntry)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            return bll.MobileTransactionHead_GetHeadCodeForCreditNote(sess, baseDocEntry, true, false);
        }

        /// <summary>
        /// Builds delivery summaries from every head that the business layer returns for delivery.
        /// Each head carries the number of lines it has, counted from one bulk line query.
        /// </summary>
        public List<BXMobileLMSData.Delivery> GetMobileTransactionsConvertedToDeliveries(BLRequestContext request)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionHeadRow> headRows = bll.MobileTransactionHeads_GetAllHeadsForDelivery(sess);
            if (headRows == null || headRows.Count < 1)
                return null;
            else
            {
                // Collects each head code once, so the line query below gets no repeated codes.
                List<string> headCodes = new List<string>();
                foreach (MobileTransactionHeadRow headRow in headRows)
                {
                    if (!headCodes.Contains(headRow.Code))
                        headCodes.Add(headRow.Code);
                }

                // One query loads the lines for all heads at once, instead of one query per head.
                List<MobileTransactionLineRow> lineRows = bll.MobileTransactionLines_QueryForHeadCodes(sess, headCodes, true, false);

                // The count is stored on each head row before conversion so the converter can read
                // it. With heads H1 and H2 and lines tagged H1, H1, H2, H1 gets 2 and H2 gets 1. A
                // head with no lines gets 0.
                foreach (MobileTransactionHeadRow head in headRows)
                    head.LineCountTrans = lineRows.Count(l => l.HeadCode == head.Code);

                return this.myDataConverter.ConvertMobileTransactionHeadRowsToDeliveries(headRows);
            }
        }

        /// <summary>
        /// Wraps the single head code in a one-item list to reuse the bulk line query. Both flags
        /// are true here, while the summary readers pass true,false.
        /// </summary>
        public List<BXMobileLMSData.DeliveryLine> GetMobileTransactionsConvertedToDeliveryLines(BLRequestContext request, string headCode)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionLineRow> lineRows = bll.MobileTransactionLines_QueryForHeadCodes(sess, new List<string> { headCode }, true, true);

            // With no lines the method returns null before calling the converter.
            if (lineRows == null || lineRows.Count <= 0) 
                return null;

            // The converter receives the business object and connection parameters as well as the
            // rows, so it can make further lookups while building delivery lines.
            return this.myDataConverter.ConvertMobileTransactionLinesToDeliveryLines(bll, sess, lineRows);
        }

        /// <summary>
        /// Mirrors the delivery summary reader, but it uses heads selected for sales orders and
        /// converts them to SalesOrder contracts.
        /// </summary>
        public List<BXMobileLMSData.SalesOrder> GetMobileTransactionsConvertedToSalesOrders(BLRequestContext request)
        {
            BxDBConnectionParams sess = this.Sessions[request.AuthenticationContext];
            BxMobileLMSBusinessTransactions bll = this.FensanixScanBLLs[request.AuthenticationContext];

            List<MobileTransactionHeadRow> headRows = bll.MobileTransactionHeads_GetAllHeadsForSalesOrder(sess);
            if (headRows == null || headRows.Count < 1)
                return null;
            else
            {
                List<string> headCodes = new List<string>();
                foreach (MobileTransactionHeadRow headRow in headRows)
                {
                    if (!headCodes.Contains(headRow.Code))
                        headCodes.Add(headRow.Code);
                }

                // One query for all collected head codes supplies the lines counted below.
                List<MobileTransactionLineRow> lineRows = bll.MobileTransactionLines_QueryForHeadCodes(sess, headCodes, true, false);

                // Each head's LineCountTrans is set to the number of loaded lines whose HeadCode
                // matches. So the converter sees per-head line totals; a head with no lines gets
                // 0.
                foreach (MobileTransactionHeadRow head in headRows)
                    head.LineCountTrans = lineRows.Count(l => l.HeadCode == head.Code);

                return this.myDataConverter.ConvertMobileTransactionHeadRowsToSalesOrders(headRows);
            }
        }
    }
}
