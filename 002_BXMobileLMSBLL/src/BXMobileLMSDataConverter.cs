/*
 * Converts between the mobile client's data objects and the typed data-set rows that the business
 * layer works with, in both directions. Row-to-object converters handle pick lists, stock transfer
 * requests and lines, drafts, transfers, business partners, employees, items, serial numbers, bin
 * stocks and mobile transactions; each one returns null for a null row or list. Object-to-row
 * converters build fresh tables from the shared data-set instance and give each new row its code
 * and name from a running counter. The list converters for transfer requests and drafts replace
 * each header's open line count with a value from one batched business-layer call. The
 * item-filling line converters look up each line's item, bar codes and inventory unit in the
 * tables and maps passed in by the caller.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BxDALInterfaces;
using BxLibCore;
using BxMobileLMSDataSets;
using static BxMobileLMSDataSets.BxMobileLMSDataSet;
using BxMobileLMSBusinessLogicTransactions;
using BxMobileLMSBOImplementations;

namespace BXMobileLMSBLL
{
    public partial class BXMobileLMSDataConverter
    {
        #region PickList MSB

        /// <summary>
        /// Maps one serial, batch and bin detail row of a pick list to a client line, then works
        /// out its pick status from the picked and planned quantities. A null row gives null.
        /// </summary>
        private BXMobileLMSData.PickListLineSerBatBin GetPickListLineSerBatBin(PickLists_SerialBatchBinDetailsRow pickListsLineSerBatBinsRow)
        {
            if (pickListsLineSerBatBinsRow == null) return null;

            // The row's management method goes through its integer value into the client enum, so
            // the two enums must agree on their integer codes. The planned quantity is not stored
            // on the row: it is the released quantity plus the picked quantity, so released 3 and
            // picked 2 give a planned quantity of 5.
            var serialBatch = new BXMobileLMSData.PickListLineSerBatBin
            {
                AbsEntry = pickListsLineSerBatBinsRow.AbsoluteEntrySBO,
                AllowNegativeEntry = pickListsLineSerBatBinsRow.AllowNegativeEntrySBO,
                AlternativeSortCode = pickListsLineSerBatBinsRow.AlternativeSortCode,
                BatchNumber = pickListsLineSerBatBinsRow.BatchNumberTrans,
                BinInternalNumber = pickListsLineSerBatBinsRow.BinInternalNumberSBO,
                BinCode = pickListsLineSerBatBinsRow.BinLocationCodeTrans,
                IsDummy = pickListsLineSerBatBinsRow.IsDummy,
                ItemCode = pickListsLineSerBatBinsRow.ItemCodeSBO,
                ItemName = pickListsLineSerBatBinsRow.ItemNameTrans,
                LineNumber = pickListsLineSerBatBinsRow.LineNumberSBO,
                ManagementMethod = BXMobileLMSData.Enums.VVPickListBinManagementMethod.ToEnum(VVItemManagementMethod.ToInt(pickListsLineSerBatBinsRow.ManagementMethodSBO)),
                PlannedQuantity = pickListsLineSerBatBinsRow.ReleasedQuantitySBO + pickListsLineSerBatBinsRow.PickedQuantitySBO,
                PickedQuantity = pickListsLineSerBatBinsRow.PickedQuantitySBO,
                PK2LineNum = pickListsLineSerBatBinsRow.PKL2LineNumberSBO,
                ReleasedQuantity = pickListsLineSerBatBinsRow.ReleasedQuantitySBO,
                SerialBatchSysNumber = pickListsLineSerBatBinsRow.SerialBatchSysNumberTrans,
                SerialNumber = pickListsLineSerBatBinsRow.SerialNumberTrans,
                UoM = pickListsLineSerBatBinsRow.UoMCodeTrans,
                VisualOrder = pickListsLineSerBatBinsRow.VisualOrder,
                WarehouseCode = pickListsLineSerBatBinsRow.WarehouseCodeTrans
            };

            // The branches are checked in order. Picked 0 gives NOT_STARTED even when planned is
            // also 0. Released 3 and picked 2 give planned 5, and 0 < 2 < 5 gives IN_PROGRESS.
            // Released 0 and picked 4 give planned 4, and 4 >= 4 gives COMPLETED. A negative
            // picked quantity matches none of the branches, so Status keeps the value the new
            // object starts with.
            if (serialBatch.PickedQuantity == decimal.Zero)
                serialBatch.Status = BXMobileLMSData.Enums.VVPickStatus.VVPickStatusEnum.NOT_STARTED;
            else if (serialBatch.PickedQuantity > decimal.Zero && serialBatch.PickedQuantity < serialBatch.PlannedQuantity)
                serialBatch.Status = BXMobileLMSData.Enums.VVPickStatus.VVPickStatusEnum.IN_PROGRESS;
            else if (serialBatch.PickedQuantity >= serialBatch.PlannedQuantity)
                serialBatch.Status = BXMobileLMSData.Enums.VVPickStatus.VVPickStatusEnum.COMPLETED;

            return serialBatch;
        }

        /// <summary>
        /// A null list gives null. Each row is converted in order, and any null rows in the list
        /// become null entries.
        /// </summary>
        internal List<BXMobileLMSData.PickListLineSerBatBin> GetPickListLineSerBatBinsList(List<PickLists_SerialBatchBinDetailsRow> pickListLineSerBatBins)
        {
            return pickListLineSerBatBins == null ? null : pickListLineSerBatBins.Select(GetPickListLineSerBatBin).ToList();
        }

        /// <summary>
        /// Converts a pick list row with its serial, batch and bin lines. A null row gives null.
        /// </summary>
        internal BXMobileLMSData.PickList GetPickList(PickListsRow pickListsRow)
        {
            if (pickListsRow == null) return null;

            // Lines is null when the row's SerialBatchBinDetails is null, because the list
            // converter passes null through.
            return new BXMobileLMSData.PickList
            {
                AbsEntry = pickListsRow.AbsoluteEntrySBO,
                Name = pickListsRow.NameSBO,
                PickDate = pickListsRow.PickDateSBO,
                Remarks = pickListsRow.RemarksSBO,
                Lines = GetPickListLineSerBatBinsList(pickListsRow.SerialBatchBinDetails)
            };
        }

        #endregion

        #region Stock Transfer MSB

        /// <summary>
        /// Maps one inventory transfer request header to a client stock transfer. The status is
        /// carried across through its string form, so the server and client status enums must share
        /// the same string values.
        /// </summary>
        public BXMobileLMSData.StockTransfer GetStockTransferRequest(InventoryTransferRequestRow transferRow)
        {
            if (transferRow == null) return null;

            // LineCountOpen is copied from the row here, but GetStockTransferRequestList
            // overwrites it with the count returned by the business layer.
            return new BXMobileLMSData.StockTransfer
            {
                Cancelled = transferRow.CancelledSBO,
                CardCode = transferRow.CardCodeSBO,
                Comments = transferRow.RemarksSBO,
                DocDate = transferRow.DocDateSBO,
                DocEntry = transferRow.DocEntrySBO,
                DocNum = transferRow.DocNumSBO,
                DocStatus = BXMobileLMSData.Enums.VVDocumentStatus.ToEnum(VVDocumentStatus.ToString(transferRow.DocStatusSBO)),
                DueDate = transferRow.DocDueDateSBO,
                LineCountOpen = transferRow.LineCountOpen,
                Pending = transferRow.Pending
            };
        }

        /// <summary>
        /// Converts a table of transfer request headers and fills each one's open line count with a
        /// single batched call rather than one call per request. A null table gives null. An empty
        /// table still makes the call, with an empty key list.
        /// </summary>
        public List<BXMobileLMSData.StockTransfer> GetStockTransferRequestList(BxMobileLMSBusinessTransactions scanBLL, BxDBConnectionParams session, InventoryTransferRequestDataTable transferTable)
        {
            if (transferTable == null) return null;

            // Collects the distinct DocEntry values in the order they first appear, so a request
            // that occurs twice in the table is only asked for once.
            var docEntries = new List<int>();
            foreach (var row in transferTable)
            {
                if (!docEntries.Contains(row.DocEntrySBO)) docEntries.Add(row.DocEntrySBO);
            }

            // The returned dictionary is keyed by DocEntry and holds a line count for each request
            // it knows about.
            var lineCounts = scanBLL.StockTransferRequestsLines_GetLineCountForRequests(session, docEntries, true);

            var requestList = new List<BXMobileLMSData.StockTransfer>();

            // This second pass over the same table keeps the result in table order. Duplicate rows
            // still produce duplicate entries in the list, because only the lookup keys were
            // de-duplicated.
            foreach (var row in transferTable)
            {
                // The row comes from the table's own enumeration, so it is not null here, and the
                // converter therefore returns an object and not null.
                var transfer = GetStockTransferRequest(row);
                // A request that has no entry in the dictionary gets 0 and not the value copied
                // from the row. For example, if the counts hold {5: 3} only, request 5 gets 3 and
                // request 6 gets 0.
                transfer.LineCountOpen = lineCounts.ContainsKey(transfer.DocEntry) ? lineCounts[transfer.DocEntry] : 0;
                requestList.Add(transfer);
            }

            return requestList;
        }

        /// <summary>
        /// Maps one request line row to a client stock transfer line. The Item field is left unset
        /// here and is filled later by GetStockTransferRequestLineList.
        /// </summary>
        private static BXMobileLMSData.StockTransferLine GetStockTransferRequestLine(InventoryTransferLinesRequestRow row)
        {
            if (row == null) return null;
            // When UoMEntrySBO is negative, the line's unit text UnitSBO is used as UoM; otherwise
            // the unit-of-measure code UoMCodeSBO is used. UoMEntry is copied either way. For
            // example, an entry of -1 gives UnitSBO, and an entry of 0 or more gives UoMCodeSBO.
            return new BXMobileLMSData.StockTransferLine
                       {
                           DocEntry = row.DocEntrySBO,
                           ItemCode = row.ItemCodeSBO,
                           ItemName = row.ItemNameTrans,
                           ManageBatchNumbers = row.ManageBatchNumbersTrans,
                           ManageSerialNumbers = row.ManageSerialNumbersTrans,
                           ItemsPerUnit = row.ItemsPerUnitSBO,
                           LineNumber = row.LineNumSBO,
                           OpenQuantity = row.RemainingOpenQuantitySBO,
                           Quantity = row.QuantitySBO,
                           PendingQuantity = row.PendingQuantity,
                           Status = BXMobileLMSData.Enums.VVDocumentLineStatus.ToEnum(VVDocumentLineStatus.ToString(row.LineStatusSBO)),
                           UoM = row.UoMEntrySBO < 0 ? row.UnitSBO : row.UoMCodeSBO,
                           UoMEntry = row.UoMEntrySBO,
                           VisualOrder = row.VisualOrderSBO,
                           WarehouseCodeFrom = row.FromWarehouseCodeSBO,
                           WarehouseCodeTo = row.WarehouseCodeSBO
                       };
        }

        /// <summary>
        /// Converts request line rows and attaches to each line the item built from the item table,
        /// the bar codes listed for that item code, and the matching inventory unit. A null row
        /// list gives null.
        /// </summary>
        internal List<BXMobileLMSData.StockTransferLine> GetStockTransferRequestLineList(List<InventoryTransferLinesRequestRow> rows,
                                                                                         ItemsDataTable lineItemsTable, 
                                                                                         Dictionary<string, List<BXMobileLMSData.BarCode>> barCodes,
                                                                                         List<BXMobileLMSData.UoM> inventoryUoM)
        {
            if (rows == null) return null;

            // The rows must not contain null, because a null row becomes a null line and reading
            // line.ItemCode in the loop below would then throw.
            var lines = rows.Select(GetStockTransferRequestLine).ToList();

            foreach (var line in lines)
            {
                var itemCode = line.ItemCode;
                // Every line's item code has to be present in the item table and as a key in
                // barCodes. A missing key throws KeyNotFoundException, and a missing table row
                // throws when its InventoryUoMEntrySBO is read. SingleOrDefault gives null when no
                // unit matches the item's inventory unit entry, and throws when more than one unit
                // has that AbsEntry.
                line.Item = GetItem(lineItemsTable.FindByItemCode(itemCode), barCodes[itemCode], inventoryUoM.SingleOrDefault(uom => uom.AbsEntry == lineItemsTable.FindByItemCode(itemCode).InventoryUoMEntrySBO));
                // The name taken from the item master replaces the ItemNameTrans value that the
                // row converter set.
                line.ItemName = line.Item.ItemName;
            }

            return lines;
        }

        #endregion

        #region Draft

        /// <summary>
        /// Maps a document draft header to a client draft. Status and transfer type both pass
        /// through their string forms into the client enums.
        /// </summary>
        public BXMobileLMSData.DocumentDraft GetDocumentDraft(DocumentDraftRow draftRow)
        {
            if (draftRow == null) return null;

            // LineCountOpen is copied from the row here, but GetDocumentDraftList overwrites it
            // with the count from the business layer.
            return new BXMobileLMSData.DocumentDraft
            {
                Canceled = draftRow.CanceledSBO,
                CardCode = draftRow.CardCodeSBO,
                Comments = draftRow.RemarksSBO,
                DocDate = draftRow.DocDateSBO,
                DocEntry = draftRow.DocEntrySBO,
                DocNum = draftRow.DocNumSBO,
                DocStatus = BXMobileLMSData.Enums.VVDocumentStatus.ToEnum(VVDocumentStatus.ToString(draftRow.DocStatusSBO)),
                DueDate = draftRow.DocDueDateSBO,
                FromWarehouse = draftRow.FromWarehouseSBO,
                LineCountOpen = draftRow.LineCountOpen,
                Pending = draftRow.Pending,
                ToWarehouse = draftRow.ToWarehouseSBO,
                TransferType = BXMobileLMSData.Enums.VVInventoryTransferType.ToEnum(VVInventoryTransferType.ToString(draftRow.TransferType))
            };
        }

        /// <summary>
        /// Works the same way as GetStockTransferRequestList, but for drafts: it gathers the
        /// distinct DocEntry values, makes one count call, then converts the rows in table order. A
        /// null table gives null.
        /// </summary>
        public List<BXMobileLMSData.DocumentDraft> GetDocumentDraftList(BxMobileLMSBusinessTransactions scanBLL, BxDBConnectionParams session, DocumentDraftDataTable draftTable)
        {
            if (draftTable == null) return null;

            // De-duplicating keeps each draft's DocEntry to a single occurrence in the list of
            // keys sent to the count call.
            var docEntries = new List<int>();
            foreach (var row in draftTable)
            {
                if (!docEntries.Contains(row.DocEntrySBO)) docEntries.Add(row.DocEntrySBO);
            }

            // The result is keyed by DocEntry. It is read below with ContainsKey so that drafts
            // without a count do not throw.
            var lineCounts = scanBLL.DocumentDraftLines_GetLineCountForDrafts(session, docEntries, true);

            var draftList = new List<BXMobileLMSData.DocumentDraft>();

            foreach (var row in draftTable)
            {
                var draft = GetDocumentDraft(row);
                // A draft without an entry in the result gets 0 and not the value taken from the
                // row.
                draft.LineCountOpen = lineCounts.ContainsKey(draft.DocEntry) ? lineCounts[draft.DocEntry] : 0;
                draftList.Add(draft);
            }

            return draftList;
        }

        /// <summary>
        /// Maps one draft line row. It keeps both the unit text and the base-unit fields, and
        /// leaves Item unset for GetDocumentDraftLineList to fill in.
        /// </summary>
        private static BXMobileLMSData.DocumentDraftLine GetDocumentDraftLine(DocumentDraftLinesRow row)
        {
            if (row == null) return null;

            // UoM is chosen the same way as on transfer request lines: UnitSBO when UoMEntrySBO is
            // below zero, and UoMCodeSBO otherwise.
            return new BXMobileLMSData.DocumentDraftLine
                       {
                           DocEntry = row.DocEntrySBO,
                           FromWarehouseCode = row.FromWarehouseCodeSBO,
                           ItemCode = row.ItemCodeSBO,
                           ItemsPerUnit = row.ItemsPerUnitSBO,
                           ItemsPerUnitIfBaseUnit = row.ItemsPerUnitIfBaseUnitSBO,
                           LineNumber = row.LineNumSBO,
                           LineStatus = BXMobileLMSData.Enums.VVDocumentLineStatus.ToEnum(VVDocumentLineStatus.ToString(row.LineStatusSBO)),
                           PendingQuantity = row.PendingQuantity,
                           Quantity = row.QuantitySBO,
                           RemainingOpenQuantity = row.RemainingOpenQuantitySBO,
                           Unit = row.UnitSBO,
                           UoM = row.UoMEntrySBO < 0 ? row.UnitSBO : row.UoMCodeSBO,
                           UoMCodeIfBaseUnit = row.UoMCodeIfBaseUnitSBO,
                           UoMEntry = row.UoMEntrySBO,
                           VisualOrder = row.VisualOrderSBO,
                           WarehouseCode = row.WarehouseCodeSBO
                       };
        }

        /// <summary>
        /// Converts a draft line table. When fillItemDetails is false it returns the lines without
        /// looking up items, so in that case the item table, bar codes and units are not read.
        /// </summary>
        internal List<BXMobileLMSData.DocumentDraftLine> GetDocumentDraftLineList(DocumentDraftLinesDataTable table,
                                                                                 ItemsDataTable lineItemsTable,
                                                                                 Dictionary<string, List<BXMobileLMSData.BarCode>> barCodes,
                                                                                 List<BXMobileLMSData.UoM> inventoryUoM, bool fillItemDetails)
        {
            if (table == null) return null;

            var lines = new List<BXMobileLMSData.DocumentDraftLine>();
            // Rows come from the table's enumeration, so none of them is null and each converted
            // line is a real object.
            foreach (var row in table) lines.Add(GetDocumentDraftLine(row));
            // Returning early here skips every lookup below, which means a caller may pass null
            // for the item table, bar codes and units as long as this flag is false.
            if (!fillItemDetails) return lines;

            foreach (var line in lines)
            {
                var itemCode = line.ItemCode;
                // The same preconditions apply as for request lines: the item code must be in the
                // item table and be a key of barCodes, and at most one unit may match. Unlike
                // request lines, the line's own ItemName is not replaced here.
                line.Item = GetItem(lineItemsTable.FindByItemCode(itemCode), barCodes[itemCode], inventoryUoM.SingleOrDefault(uom => uom.AbsEntry == lineItemsTable.FindByItemCode(itemCode).InventoryUoMEntrySBO));
            }

            return lines;
        }

        #endregion

        #region Inventory Transfer

        /// <summary>
        /// Maps a posted inventory transfer line. Only identity, item, batch and serial flags,
        /// quantity and unit fields are set; status, open and pending quantities, warehouses and
        /// Item are left at their defaults.
        /// </summary>
        private static BXMobileLMSData.StockTransferLine GetStockTransferLine(InventoryTransferLinesRow lineRow)
        {
            if (lineRow == null) return null;

            // UoM follows the same rule as the other line converters: UnitSBO when UoMEntrySBO is
            // negative, and UoMCodeSBO otherwise.
            return new BXMobileLMSData.StockTransferLine
            {
                DocEntry = lineRow.DocEntrySBO,
                ItemCode = lineRow.ItemCodeSBO,
                ItemName = lineRow.ItemNameTrans,
                ManageBatchNumbers = lineRow.ManageBatchNumbersTrans,
                ManageSerialNumbers = lineRow.ManageSerialNumbersTrans,
                ItemsPerUnit = lineRow.ItemsPerUnitSBO,
                LineNumber = lineRow.LineNumSBO,
                Quantity = lineRow.QuantitySBO,
                UoM = lineRow.UoMEntrySBO < 0 ? lineRow.UnitSBO : lineRow.UoMCodeSBO,
                UoMEntry = lineRow.UoMEntrySBO
            };
        }

        /// <summary>
        /// Converts a transfer line table in table order, without any item lookup. A null table
        /// gives null, and an empty table gives an empty list.
        /// </summary>
        public List<BXMobileLMSData.StockTransferLine> GetStockTransferLineList(InventoryTransferLinesDataTable transferTable)
        {
            if (transferTable == null) return null;

            var transferLines = new List<BXMobileLMSData.StockTransferLine>();

            foreach (var row in transferTable) transferLines.Add(GetStockTransferLine(row));

            return transferLines;
        }

        #endregion

        #region BP

        /// <summary>
        /// A null list gives null. Each row is converted in order, and a null row becomes a null
        /// entry.
        /// </summary>
        internal List<BXMobileLMSData.BusinessPartner> GetBusinessPartnerList(List<BusinessPartnersRow> list)
        {
            return list?.Select(GetBusinessPartner).ToList();
        }

        /// <summary>
        /// The card type is carried across through its string form into the client enum. A null row
        /// gives null.
        /// </summary>
        internal BXMobileLMSData.BusinessPartner GetBusinessPartner(BusinessPartnersRow businessPartnersRow)
        {
            return businessPartnersRow == null ? null : new BXMobileLMSData.BusinessPartner
            {
                CardCode = businessPartnersRow.CardCodeSBO,
                CardName = businessPartnersRow.CardNameSBO,
                CardType = BXMobileLMSData.Enums.VVCardTypes.ToEnum(VVCardTypes.ToString(businessPartnersRow.CardTypeSBO)),
                Inactive = businessPartnersRow.InactiveSBO
            };
        }

        #endregion

        #region Addon Service Modules

        /// <summary>
        /// Turns client transaction parameters into the server's parameter objects, one for each
        /// entry, in order. There is no null check on the list, so a null list throws when foreach
        /// starts; null entries throw when their fields are read.
        /// </summary>
        internal List<MobileTransactionParameters> ToAddOnTransactionParamsList(List<BXMobileLMSData.MobileTransactionParameters> clientMobileTParams)
        {
            List<MobileTransactionParameters> mobileTransactionParamsList = new List<MobileTransactionParameters>();

            foreach (BXMobileLMSData.MobileTransactionParameters clientMobileTParam in clientMobileTParams)
            {
                // The document types pass through their integer codes from the client enum to the
                // server enum. The client's ItemsPerUnit goes into ItemPerMsr, and every other
                // field is copied across under the same name.
                MobileTransactionParameters TParams = new MobileTransactionParameters
                {
                    AccountCode = clientMobileTParam.AccountCode,
                    BaseDocEntry = clientMobileTParam.BaseDocEntry,
                    BaseDocLine = clientMobileTParam.BaseDocLine,
                    BaseDocType = VVDocumentType.ToEnum(BXMobileLMSData.Enums.VVDocumentType.ToInt(clientMobileTParam.BaseDocType)),
                    BaseDocCardCode = clientMobileTParam.BaseDocCardCode,
                    BatchNum = clientMobileTParam.BatchNum,
                    BinCode = clientMobileTParam.BinCode,
                    BinInternalNumber = clientMobileTParam.BinInternalNumber,
                    BusinessLogicUnitID = clientMobileTParam.BusinessLogicUnitID,
                    CardCode = clientMobileTParam.CardCode,
                    CloseSourceLine = clientMobileTParam.CloseSourceLine,
                    Currency = clientMobileTParam.Currency,
                    DistributionRuleCode = clientMobileTParam.DistributionRuleCode,
                    DocEntry = clientMobileTParam.DocEntry,
                    DocLine = clientMobileTParam.DocLine,
                    DocType = VVDocumentType.ToEnum(BXMobileLMSData.Enums.VVDocumentType.ToInt(clientMobileTParam.DocType)),
                    EmployeeID = clientMobileTParam.EmployeeID,
                    BatchExpiryDate = clientMobileTParam.BatchExpiryDate,
                    BatchAttribute1 = clientMobileTParam.BatchAttribute1,
                    BatchAttribute2 = clientMobileTParam.BatchAttribute2,
                    BatchDetails = clientMobileTParam.BatchDetails,
                    ExternalDocumentNumber = clientMobileTParam.ExternalDocumentNumber,
                    HeadCode = clientMobileTParam.HeadCode,
                    IsRejected = clientMobileTParam.IsRejected,
                    ItemCode = clientMobileTParam.ItemCode,
                    OriginatorSystem = clientMobileTParam.OriginatorSystem,
                    PostingDate = clientMobileTParam.PostingDate,
                    BatchManufacturingDate = clientMobileTParam.BatchManufacturingDate,
                    PriceListNumber = clientMobileTParam.PriceListNumber,
                    Quantity = clientMobileTParam.Quantity,
                    Ref2 = clientMobileTParam.Ref2,
                    Remarks = clientMobileTParam.Remarks,
                    SerialNumbers = clientMobileTParam.SerialNumbers,
                    SerialAttribute1 = clientMobileTParam.SerialAttribute1,
                    SerialAttribute2 = clientMobileTParam.SerialAttribute2,
                    SerialDetails = clientMobileTParam.SerialDetails,
                    ToBinCode = clientMobileTParam.ToBinCode,
                    ToBinInternalNumber = clientMobileTParam.ToBinInternalNumber,
                    ToWarehouseCode = clientMobileTParam.ToWarehouseCode,
                    UnitPrice = clientMobileTParam.UnitPrice,
                    WarehouseCode = clientMobileTParam.WarehouseCode,
                    UoMAbsEntry = clientMobileTParam.UoMAbsEntry,
                    UoMCode = clientMobileTParam.UoMCode,
                    ItemPerMsr = clientMobileTParam.ItemsPerUnit,
                    IsDraft = clientMobileTParam.IsDraft,
                    IsSimpleAddMode = clientMobileTParam.IsSimpleAddMode,
                    SerialManufacturingDate = clientMobileTParam.SerialManufacturingDate,
                    SerialExpiryDate = clientMobileTParam.SerialExpiryDate,
                    IsReceiptByProducts = clientMobileTParam.IsReceiptByProducts,
                    Location = clientMobileTParam.Location,
                    DocDate = clientMobileTParam.DocDate
                };

                mobileTransactionParamsList.Add(TParams);
            }

            return mobileTransactionParamsList;
        }

        /// <summary>
        /// Reads a picking data table back into server picking parameters, one for each row, in
        /// table order. The table must not be null, because foreach over a null table throws.
        /// </summary>
        internal List<MobilePickingParameters> ToMobilePickingParametersImpl(MobilePickingDataDataTable mobilePickingDataTable)
        {
            List<MobilePickingParameters> mobilePickingParamsList = new List<MobilePickingParameters>();

            foreach (MobilePickingDataRow mobilePickingDataRow in mobilePickingDataTable)
            {
                // PackageId is not copied here, even though ToMobilePickingDataTable writes it to
                // the row, so a round trip through the table leaves it at its default.
                MobilePickingParameters mobilePickingParams = new MobilePickingParameters
                {
                    BatchNumber = mobilePickingDataRow.BatchNumber,
                    BinCode = mobilePickingDataRow.BinCode,
                    BinInternalNumber = mobilePickingDataRow.BinInternalNumber,
                    IsSynchronized = mobilePickingDataRow.IsSynchronized,
                    IsFailed = mobilePickingDataRow.IsFailed,
                    ItemCode = mobilePickingDataRow.ItemCode,
                    ItemName = mobilePickingDataRow.ItemName,
                    ItemsPerUnit = mobilePickingDataRow.ItemsPerUnit,
                    ManageBatchNumbers = mobilePickingDataRow.ManageBatchNumbersTrans,
                    ManageSerialNumbers = mobilePickingDataRow.ManageSerialNumbersTrans,
                    PickedQuantity = mobilePickingDataRow.PickedQuantity,
                    PickListAbsEntry = mobilePickingDataRow.PickListAbsEntry,
                    PickListLineNumber = mobilePickingDataRow.PickListLineNumber,
                    RecBatchNumber = mobilePickingDataRow.RecBatchNumber,
                    RecBinCode = mobilePickingDataRow.RecBinCode,
                    RecBinInternalNumber = mobilePickingDataRow.RecBinInternalNumber,
                    RecSerialNumber = mobilePickingDataRow.RecSerialNumber,
                    SalesOrderDocEntry = mobilePickingDataRow.SalesOrderDocEntry,
                    SalesOrderLineNumber = mobilePickingDataRow.SalesOrderLineNumber,
                    SerialNumber = mobilePickingDataRow.SerialNumber,
                    SystemSerialNumber = mobilePickingDataRow.SystemSerialNumber,
                    WarehouseCode = mobilePickingDataRow.WarehouseCode
                };

                mobilePickingParamsList.Add(mobilePickingParams);
            }

            return mobilePickingParamsList;
        }

        /// <summary>
        /// This does the same field mapping as ToMobilePickingParametersImpl, but produces the
        /// client-side parameter type. PackageId is not copied back from the row here either.
        /// </summary>
        internal List<BXMobileLMSData.MobilePickingParameters> ToMobilePickingParametersData(MobilePickingDataDataTable mobilePickingDataTable)
        {
            List<BXMobileLMSData.MobilePickingParameters> mobilePickingParamsList = new List<BXMobileLMSData.MobilePickingParameters>();

            foreach (MobilePickingDataRow mobilePickingDataRow in mobilePickingDataTable)
            {
                BXMobileLMSData.MobilePickingParameters mobilePickingParams = new BXMobileLMSData.MobilePickingParameters
                {
                    BatchNumber = mobilePickingDataRow.BatchNumber,
                    BinCode = mobilePickingDataRow.BinCode,
                    BinInternalNumber = mobilePickingDataRow.BinInternalNumber,
                    IsSynchronized = mobilePickingDataRow.IsSynchronized,
                    IsFailed = mobilePickingDataRow.IsFailed,
                    ItemCode = mobilePickingDataRow.ItemCode,
                    ItemName = mobilePickingDataRow.ItemName,
                    ItemsPerUnit = mobilePickingDataRow.ItemsPerUnit,
                    ManageBatchNumbers = mobilePickingDataRow.ManageBatchNumbersTrans,
                    ManageSerialNumbers = mobilePickingDataRow.ManageSerialNumbersTrans,
                    PickedQuantity = mobilePickingDataRow.PickedQuantity,
                    PickListAbsEntry = mobilePickingDataRow.PickListAbsEntry,
                    PickListLineNumber = mobilePickingDataRow.PickListLineNumber,
                    RecBatchNumber = mobilePickingDataRow.RecBatchNumber,
                    RecBinCode = mobilePickingDataRow.RecBinCode,
                    RecBinInternalNumber = mobilePickingDataRow.RecBinInternalNumber,
                    RecSerialNumber = mobilePickingDataRow.RecSerialNumber,
                    SalesOrderDocEntry = mobilePickingDataRow.SalesOrderDocEntry,
                    SalesOrderLineNumber = mobilePickingDataRow.SalesOrderLineNumber,
                    SerialNumber = mobilePickingDataRow.SerialNumber,
                    SystemSerialNumber = mobilePickingDataRow.SystemSerialNumber,
                    WarehouseCode = mobilePickingDataRow.WarehouseCode
                };

                mobilePickingParamsList.Add(mobilePickingParams);
            }

            return mobilePickingParamsList;
        }

        /// <summary>
        /// Builds a new picking data table from client picking parameters, one row for each entry,
        /// in order. A null list gives null, and an empty list gives an empty table.
        /// </summary>
        internal MobilePickingDataDataTable ToMobilePickingDataTable(List<BXMobileLMSData.MobilePickingParameters> clientMobilePickingParams)
        {
            if (clientMobilePickingParams == null) return null;

            // Each call creates a separate table from the shared data-set instance, so tables from
            // different calls do not share rows.
            var mobilePickingDataTable = BxMobileLMSDataSet.Me.NewMobilePickingDataDataTable();
            // Running counter handed to SetCodeAndName, so the first row gets 0, the next 1, and
            // so on.
            var mobilePickingCount = 0;

            foreach (BXMobileLMSData.MobilePickingParameters clientMobilePickingParam in clientMobilePickingParams)
            {
                MobilePickingDataRow mobilePickingRow = mobilePickingDataTable.NewMobilePickingDataRow();

                // The code and name are set from the counter before the other fields, and each row
                // is added to the table only after all of its fields are set.
                BxCoreUtility.SetCodeAndName(mobilePickingRow, mobilePickingCount, true);

                mobilePickingRow.BatchNumber = clientMobilePickingParam.BatchNumber;
                mobilePickingRow.BinCode = clientMobilePickingParam.BinCode;
                mobilePickingRow.BinInternalNumber = clientMobilePickingParam.BinInternalNumber;
                mobilePickingRow.IsSynchronized = clientMobilePickingParam.IsSynchronized;
                mobilePickingRow.IsFailed = clientMobilePickingParam.IsFailed;
                mobilePickingRow.ItemCode = clientMobilePickingParam.ItemCode;
                mobilePickingRow.ItemName = clientMobilePickingParam.ItemName;
                mobilePickingRow.ItemsPerUnit = clientMobilePickingParam.ItemsPerUnit;
                mobilePickingRow.ManageBatchNumbersTrans = clientMobilePickingParam.ManageBatchNumbers;
                mobilePickingRow.ManageSerialNumbersTrans = clientMobilePickingParam.ManageSerialNumbers;
                mobilePickingRow.PackageId = clientMobilePickingParam.PackageId;
                mobilePickingRow.PickedQuantity = clientMobilePickingParam.PickedQuantity;
                mobilePickingRow.PickListAbsEntry = clientMobilePickingParam.PickListAbsEntry;
                mobilePickingRow.PickListLineNumber = clientMobilePickingParam.PickListLineNumber;
                mobilePickingRow.RecBatchNumber = clientMobilePickingParam.RecBatchNumber;
                mobilePickingRow.RecBinCode = clientMobilePickingParam.RecBinCode;
                mobilePickingRow.RecBinInternalNumber = clientMobilePickingParam.RecBinInternalNumber;
                mobilePickingRow.RecSerialNumber = clientMobilePickingParam.RecSerialNumber;
                mobilePickingRow.SalesOrderDocEntry = clientMobilePickingParam.SalesOrderDocEntry;
                mobilePickingRow.SalesOrderLineNumber = clientMobilePickingParam.SalesOrderLineNumber;
                mobilePickingRow.SerialNumber = clientMobilePickingParam.SerialNumber;
                mobilePickingRow.SystemSerialNumber = clientMobilePickingParam.SystemSerialNumber;
                mobilePickingRow.WarehouseCode = clientMobilePickingParam.WarehouseCode;
                
                mobilePickingDataTable.AddMobilePickingDataRow(mobilePickingRow);
                // The counter goes up only after the row has been added, which keeps each row's
                // number equal to its position in the table.
                mobilePickingCount++;
            }

            return mobilePickingDataTable;
        }

        /// <summary>
        /// Builds a new mobile log table from client log entries, skipping null entries. A null
        /// list gives null.
        /// </summary>
        public MobileLogDataTable ToMobileLogDataTable(List<BXMobileLMSData.DetailedMobileLogData> mobileLogs)
        {
            if (mobileLogs == null) return null;

            var mobileLogDataTable = BxMobileLMSDataSet.Me.NewMobileLogDataTable();
            // The counter counts only the rows actually added. With entries [a, null, b], a gets 0
            // and b gets 1.
            var mobileLogCount = 0;

            foreach (var mobileLog in mobileLogs)
            {
                // Skipping here also skips the counter increment, so the numbers passed to
                // SetCodeAndName stay contiguous.
                if(mobileLog == null)
                    continue;

                var mobileLogRow = mobileLogDataTable.NewMobileLogRow();

                BxCoreUtility.SetCodeAndName(mobileLogRow, mobileLogCount, true);

                mobileLogRow.Action = mobileLog.Action;
                mobileLogRow.BaseDocEntry = mobileLog.BaseDocEntry;
                mobileLogRow.BaseDocLine = mobileLog.BaseDocLine;
                mobileLogRow.BaseDocNum = mobileLog.BaseDocNum;
                // Each of the three document types passes through its integer code from the client
                // enum to the server enum.
                mobileLogRow.BaseDocType = VVDocumentType.ToEnum(BXMobileLMSData.Enums.VVDocumentType.ToInt(mobileLog.BaseDocType));
                mobileLogRow.BatchSerialNumber = mobileLog.BatchSerial;
                mobileLogRow.BinCode = mobileLog.BinCode;
                mobileLogRow.BinCodeTo = mobileLog.BinCodeTo;
                mobileLogRow.CreatedDocEntry = mobileLog.CreatedDocEntry;
                mobileLogRow.CreatedDocType = VVDocumentType.ToEnum(BXMobileLMSData.Enums.VVDocumentType.ToInt(mobileLog.CreatedDocType));
                mobileLogRow.Date = mobileLog.Date;
                mobileLogRow.DocEntry = mobileLog.DocEntry;
                mobileLogRow.DocLine = mobileLog.DocLine;
                mobileLogRow.DocNum = mobileLog.DocNum;
                mobileLogRow.DocType = VVDocumentType.ToEnum(BXMobileLMSData.Enums.VVDocumentType.ToInt(mobileLog.DocType));
                mobileLogRow.EmployeeID = mobileLog.EmployeeID;
                mobileLogRow.ItemCode = mobileLog.ItemCode;
                mobileLogRow.ManageBatchNumbersTrans = mobileLog.ManageBatchNumbers;
                mobileLogRow.ManageSerialNumbersTrans = mobileLog.ManageSerialNumbers;
                mobileLogRow.Module = mobileLog.Module;
                mobileLogRow.Quantity = mobileLog.Quantity;
                mobileLogRow.Second = mobileLog.Second;
                // The client's time value is wrapped in a BxTime for the row.
                mobileLogRow.Time = new BxTime(mobileLog.Time);      
                mobileLogRow.WarehouseCode = mobileLog.WarehouseCode;
                mobileLogRow.WarehouseCodeTo = mobileLog.WarehouseCodeTo;

                mobileLogDataTable.AddMobileLogRow(mobileLogRow);
                mobileLogCount++;
            }

            return mobileLogDataTable;
        }

        /// <summary>
        /// Builds one inventory counting row from client counting parameters. The row comes from a
        /// new table but is not added to it, so the caller receives a detached row. A null argument
        /// throws when its first field is read.
        /// </summary>
        internal MobileInventoryCountingRow ToMobileInventoryCountingRow(BXMobileLMSData.InventoryCountingParameters counting)
        {
            var mobileCountingDataTable = BxMobileLMSDataSet.Me.NewMobileInventoryCountingDataTable();
            var mobileCountingRow = mobileCountingDataTable.NewMobileInventoryCountingRow();

            // A single row is built, so it always gets counter 0.
            BxCoreUtility.SetCodeAndName(mobileCountingRow, 0, true);

            mobileCountingRow.BatchNumber = counting.BatchNumber;
            mobileCountingRow.BinCode = counting.BinCode;
            mobileCountingRow.BinInternalNumber = counting.BinInternalNumber;
            // Counted and Freeze are always set to false, whatever the client sent.
            mobileCountingRow.Counted = false;
            mobileCountingRow.DocEntry = counting.DocEntry;
            mobileCountingRow.ExpiryDate = counting.ExpiryDate;
            mobileCountingRow.ProductionDate = counting.ProductionDate;
            mobileCountingRow.BatchAttribute1 = counting.BatchAttribute1;
            mobileCountingRow.BatchAttribute2 = counting.BatchAttribute2;
            mobileCountingRow.BatchDetails = counting.BatchDetails;
            mobileCountingRow.IsAdd = counting.IsAdd;
            mobileCountingRow.IsQuickCounting = counting.IsQuickCounting;
            // Several names change on the way into the row: UserID goes to CounterUserID,
            // CountedQuantity to CountedQuantity1, SerialManufacturingDate to
            // SerialProductionDate, UoMGroup to UoMGroupAbsEntry, and UoM to UoMCode.
            mobileCountingRow.CounterUserID = counting.UserID;
            mobileCountingRow.CountedQuantity1 = counting.CountedQuantity;
            mobileCountingRow.ItemCode = counting.ItemCode;
            mobileCountingRow.ItemNameTrans = counting.ItemName;
            mobileCountingRow.Freeze = false;
            mobileCountingRow.Location = counting.Location;
            mobileCountingRow.SerialNumber = counting.SerialNumber;
            mobileCountingRow.SerialAttribute1 = counting.SerialAttribute1;
            mobileCountingRow.SerialAttribute2 = counting.SerialAttribute2;
            mobileCountingRow.SerialDetails = counting.SerialDetails;
            mobileCountingRow.SerialExpiryDate = counting.SerialExpiryDate;
            mobileCountingRow.SerialProductionDate = counting.SerialManufacturingDate;
            mobileCountingRow.UoMGroupAbsEntry = counting.UoMGroup;
            mobileCountingRow.UoMCode = counting.UoM;
            mobileCountingRow.WarehouseCode = counting.WarehouseCode;

            return mobileCountingRow;
        }
        #endregion

        #region Employee

        /// <summary>
        /// Maps an employee row with its preferences; the PIN code is the one searched by. A null
        /// row gives null, and a null preference table gives null preferences.
        /// </summary>
        internal BXMobileLMSData.Employee GetEmployeeData(EmployeesRow employeeRow, UserPreferencesDataTable userPreferences, string pinCode)
        {
            if (employeeRow == null) return null;

            // ToDictionary throws if two preference rows share a key, so the preference table must
            // have unique keys. The PIN code comes from the argument and is not read from the row.
            return new BXMobileLMSData.Employee
            {
                EmployeeID = employeeRow.EmployeeIDSBO,
                FirstName = employeeRow.FirstNameSBO,
                LastName = employeeRow.LastNameSBO,
                PINCode = pinCode,
                UserPreferences = userPreferences?.ToDictionary(preference => preference.PreferenceKey, preference => preference.PreferenceValue)
            };
        }

        /// <summary>
        /// A null row gives null.
        /// </summary>
        internal BXMobileLMSData.BusinessPlace GetBusinessPlace(BusinessPlacesRow businessPlaceRow)
        {
            if (businessPlaceRow == null) return null;

            return new BXMobileLMSData.BusinessPlace
            {
                BPLId = businessPlaceRow.BPLIdSBO,
                BPLName = businessPlaceRow.BPLNameSBO
            };
        }

        /// <summary>
        /// A null row gives null.
        /// </summary>
        internal BXMobileLMSData.Printer GetPrinter(PrintersRow printerRow)
        {
            if (printerRow == null) return null;

            return new BXMobileLMSData.Printer
            {
                Code = printerRow.Code,
                Name = printerRow.Name
            };
        }

        #endregion

        #region Item

        /// <summary>
        /// Maps an item row with its bar codes and inventory unit. A null row gives null.
        /// </summary>
        private static BXMobileLMSData.Item GetItem(ItemsRow itemRow, List<BXMobileLMSData.BarCode> barCodes, BXMobileLMSData.UoM inventoryUoM)
        {
            if (itemRow == null) return null;

            // The bar code list and the unit object are assigned by reference, so the item shares
            // them with the caller's dictionary and unit list.
            return new BXMobileLMSData.Item
            {
                ItemCode = itemRow.ItemCodeSBO,
                ItemName = itemRow.ItemNameSBO,
                ManageBatchNumbers = itemRow.ManageBatchNumbersSBO,
                ManageSerialNumbers = itemRow.ManageSerialNumbersSBO,
                BarCodes = barCodes,
                InventoryUoM = inventoryUoM
            };
        }

        /// <summary>
        /// Maps the pricing parameters of an inventory transaction. A null row gives null.
        /// </summary>
        internal BXMobileLMSData.InventoryTransactionPricingParameters GetInventoryTransactionPricing(InventoryTransactionPricingRow pricingRow)
        {
            if (pricingRow == null) return null;

            return new BXMobileLMSData.InventoryTransactionPricingParameters
            {
                AccountCode = pricingRow.AccountCode,
                Currency = pricingRow.Currency,
                DistributionRuleCode = pricingRow.DistributionRuleCode,
                PriceListNumber = pricingRow.PriceListNumber,
                UnitPrice = pricingRow.UnitPrice
            };
        }

        /// <summary>
        /// Maps a serial number's master data. A null row gives null.
        /// </summary>
        internal BXMobileLMSData.SerialNumberMaster GetSerialNumberMaster(SerialNumbersRow serialNumberRow)
        {
            if (serialNumberRow == null) return null;

            return new BXMobileLMSData.SerialNumberMaster
            {
                ItemCode = serialNumberRow.ItemCodeSBO,
                SerialNumber = serialNumberRow.SerialNumberSBO,
                SystemNumber = serialNumberRow.SystemNumberSBO,
                Attribute1 = serialNumberRow.Attribute1SBO,
                Attribute2 = serialNumberRow.Attribute2SBO,
                Details = serialNumberRow.DetailsSBO,
                ExpiryDate = serialNumberRow.ExpiryDateSBO,
                ManufacturingDate = serialNumberRow.ManufacturingDateSBO
            };
        }

        #endregion

        #region Bin Location Stocks

        /// <summary>
        /// One stock line of the given kind with the fields every stock row has.
        /// </summary>
        internal static T GetBinLocationStock<T>(BinLocationStocksRow row) where T : BXMobileLMSData.BinLocationStock, new()
        {
            // Sets only the fields common to every stock type; each caller then sets the batch or
            // serial number on the subtype. The row must not be null, and its OnHandQuantity
            // becomes Quantity.
            return new T
            {
                WarehouseCode = row.WarehouseCode,
                BinLocationCode = row.BinLocationCode,
                BinInternalNumber = row.BinInternalNumber,
                ItemCode = row.ItemCode,
                ItemName = row.ItemName,
                Quantity = row.OnHandQuantity
            };
        }

        /// <summary>
        /// Converts batch stock rows, one stock line per row. A null list gives null.
        /// </summary>
        internal List<BXMobileLMSData.BinLocationStockBatch> GetBinLocationStocksBatch(BxMobileLMSBusinessTransactions scanBLL, BxDBConnectionParams session, List<BinLocationStocksRow> stockRows)
        {
            // Both the business-layer object and the session are accepted, but only the rows are
            // read. Each row gives one batch stock line, in order, and a null row throws inside
            // the base mapper.
            return stockRows?.Select(row =>
            {
                var stock = GetBinLocationStock<BXMobileLMSData.BinLocationStockBatch>(row);
                stock.BatchNumber = row.BatchNumber;
                return stock;
            }).ToList();
        }

        /// <summary>
        /// Converts serial stock rows, one stock line per row (per serial, or per item and bin when
        /// summed). A null list gives null.
        /// </summary>
        internal List<BXMobileLMSData.BinLocationStockSerial> GetBinLocationStocksSerial(BxMobileLMSBusinessTransactions scanBLL, BxDBConnectionParams session, List<BinLocationStocksRow> stockRows)
        {
            // Same as the batch converter, but the serial number is set instead of the batch
            // number.
            return stockRows?.Select(row =>
            {
                var stock = GetBinLocationStock<BXMobileLMSData.BinLocationStockSerial>(row);
                stock.SerialNumber = row.SerialNumber;
                return stock;
            }).ToList();
        }

        #endregion

        #region Mobile Transactions

        /// <summary>
        /// One stock line of the given kind from an entry: warehouse, bin, item and quantity.
        /// </summary>
        private static T GetBinLocationStock<T>(MobileTransactionEntryRow entry) where T : BXMobileLMSData.BinLocationStock, new()
        {
            // This overload is chosen when the argument is an entry row. Unlike the stock row
            // overload, it leaves ItemName unset.
            return new T
            {
                WarehouseCode = entry.WarehouseCode,
                BinLocationCode = entry.BinCode,
                BinInternalNumber = entry.BinInternalNumber,
                ItemCode = entry.ItemCode,
                Quantity = entry.Quantity
            };
        }

        /// <summary>
        /// One transfer of the given kind from an entry: from the entry's warehouse and bin to its
        /// head's warehouse and the entry's target bin. An entry whose head is not among the heads
        /// gets no target warehouse.
        /// </summary>
        private static T GetBinStockTransfer<T>(MobileTransactionEntryRow entry, List<MobileTransactionHeadRow> heads) where T : BXMobileLMSData.BinStockTransferNormal, new()
        {
            // The target warehouse comes from the first head whose Code equals the entry's
            // HeadCode. A null heads list also leaves it null. The target bin comes from the entry
            // itself.
            return new T
            {
                HeadCode = entry.HeadCode,
                ItemCode = entry.ItemCode,
                FromWarehouseCode = entry.WarehouseCode,
                FromBinCode = entry.BinCode,
                FromBinInternalNumber = entry.BinInternalNumber,
                ToWarehouseCode = heads?.FirstOrDefault(h => h.Code == entry.HeadCode)?.ToWarehouseCode,
                ToBinCode = entry.ToBinCode,
                ToBinInternalNumber = entry.ToBinInternalNumber,
                Quantity = entry.Quantity
            };
        }

        /// <summary>
        /// The entry lists below convert each entry in order. A null list gives null.
        /// </summary>
        internal List<BXMobileLMSData.BinLocationStock> ConvertMobileTransactionEntriesToBinLocationStockList(List<MobileTransactionEntryRow> entries)
        {
            // The method group with a type argument binds to the entry-row overload, because the
            // list holds MobileTransactionEntryRow values.
            return entries?.Select(GetBinLocationStock<BXMobileLMSData.BinLocationStock>).ToList();
        }

        internal List<BXMobileLMSData.BinLocationStockNormal> ConvertMobileTransactionEntriesToBinLocationStockNormalList(List<MobileTransactionEntryRow> entries)
        {
            return entries?.Select(GetBinLocationStock<BXMobileLMSData.BinLocationStockNormal>).ToList();
        }

        internal List<BXMobileLMSData.BinLocationStockSerial> ConvertMobileTransactionEntriesToBinLocationStockSerialList(List<MobileTransactionEntryRow> entries)
        {
            // The base stock is built first, and then the serial number is added. Batch number is
            // left unset.
            return entries?.Select(entry =>
            {
                var stock = GetBinLocationStock<BXMobileLMSData.BinLocationStockSerial>(entry);
                stock.SerialNumber = entry.SerialNumber;
                return stock;
            }).ToList();
        }

        internal List<BXMobileLMSData.BinLocationStockBatch> ConvertMobileTransactionEntriesToBinLocationStockBatchList(List<MobileTransactionEntryRow> entries)
        {
            return entries?.Select(entry =>
            {
                var stock = GetBinLocationStock<BXMobileLMSData.BinLocationStockBatch>(entry);
                stock.BatchNumber = entry.BatchNumber;
                return stock;
            }).ToList();
        }

        internal List<BXMobileLMSData.BinStockTransferNormal> ConvertMobileTransactionEntriesToBinStockTransferNormalList(List<MobileTransactionEntryRow> entries, List<MobileTransactionHeadRow> heads)
        {
            // The same heads list is searched for each entry, so each conversion scans it again to
            // find the target warehouse.
            return entries?.Select(entry => GetBinStockTransfer<BXMobileLMSData.BinStockTransferNormal>(entry, heads)).ToList();
        }

        internal List<BXMobileLMSData.BinStockTransferBatch> ConvertMobileTransactionEntriesToBinStockTransferBatchList(List<MobileTransactionEntryRow> entries, List<MobileTransactionHeadRow> heads)
        {
            return entries?.Select(entry =>
            {
                // The batch number is added after the shared transfer fields; serial number stays
                // unset.
                var transfer = GetBinStockTransfer<BXMobileLMSData.BinStockTransferBatch>(entry, heads);
                transfer.BatchNumber = entry.BatchNumber;
                return transfer;
            }).ToList();
        }

        internal List<BXMobileLMSData.BinStockTransferSerial> ConvertMobileTransactionEntriesToBinStockTransferSerialList(List<MobileTransactionEntryRow> entries, List<MobileTransactionHeadRow> heads)
        {
            return entries?.Select(entry =>
            {
                // The serial number is added after the shared transfer fields; batch number stays
                // unset.
                var transfer = GetBinStockTransfer<BXMobileLMSData.BinStockTransferSerial>(entry, heads);
                transfer.SerialNumber = entry.SerialNumber;
                return transfer;
            }).ToList();
        }

        /// <summary>
        /// One delivery per head, with the line count the caller worked out. A null list gives null.
        /// </summary>
        internal List<BXMobileLMSData.Delivery> ConvertMobileTransactionHeadRowsToDeliveries(List<MobileTransactionHeadRow> heads)
        {
            if (heads == null) return null;

            // Head fields are copied across as they are, and each head's Code becomes HeadCode.
            return heads.Select(head => new BXMobileLMSData.Delivery
            {
                HeadCode = head.Code,
                BaseDocEntry = head.BaseDocEntry,
                BaseDocNum = head.BaseDocNum,
                CardCode = head.CardCode,
                CardName = head.CardName,
                DocDate = head.DocDate,
                LineCount = head.LineCountTrans
            }).ToList();
        }

        /// <summary>
        /// One sales order per head, with the line count the caller worked out. A null list gives
        /// null.
        /// </summary>
        internal List<BXMobileLMSData.SalesOrder> ConvertMobileTransactionHeadRowsToSalesOrders(List<MobileTransactionHeadRow> heads)
        {
            if (heads == null) return null;

            // This is the same mapping as for deliveries, but it produces SalesOrder objects.
            return heads.Select(head => new BXMobileLMSData.SalesOrder
            {
                HeadCode = head.Code,
                BaseDocEntry = head.BaseDocEntry,
                BaseDocNum = head.BaseDocNum,
                CardCode = head.CardCode,
                CardName = head.CardName,
                DocDate = head.DocDate,
                LineCount = head.LineCountTrans
            }).ToList();
        }

        /// <summary>
        /// Converts delivery lines, each with the stock lines of its entries (one query per line). A
        /// null list gives null.
        /// </summary>
        internal List<BXMobileLMSData.DeliveryLine> ConvertMobileTransactionLinesToDeliveryLines(BxMobileLMSBusinessTransactions scanBLL, BxDBConnectionParams session, List<MobileTransactionLineRow> lines)
        {
            if (lines == null) return null;

            // The entries for each line are fetched by that line's Code while ToList runs, once
            // for each line, in list order. A null result from that call gives null Stocks through
            // the entry list converter.
            return lines.Select(line => new BXMobileLMSData.DeliveryLine
            {
                HeadCode = line.HeadCode,
                LineCode = line.Code,
                BaseDocEntry = line.BaseDocEntry,
                BaseLineNumber = line.BaseLineNumber,
                ItemCode = line.ItemCode,
                Quantity = line.Quantity,
                UoMCode = line.UoMCode,
                WarehouseCode = line.WarehouseCode,
                Stocks = ConvertMobileTransactionEntriesToBinLocationStockList(scanBLL.MobileTransactionEntries_GetForDocLine(session, line.Code, true))
            }).ToList();
        }

        #endregion
    }
}
