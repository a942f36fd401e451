// Stand-in for the mobile product's client data library (BXMobileLMSData), its enums: each a class
// holding the enum with ToEnum/ToString/ToInt between value, name and integer code, as called.
// Names and codes match the dataset's enums (BxMobileLMSDataSets) where values cross between them.
using BxStubs.Mobile;

namespace BXMobileLMSData.Enums
{
    public static class VVQuantityPreFillType
    {
        public enum VVQuantityPreFillTypeEnum
        {
            DoNotPrefill = 0,
            PrefillWithOpenQuantity = 1,
            PrefillWithAvailableQuantity = 2
        }

        public static VVQuantityPreFillTypeEnum ToEnum(string name)
        {
            return EnumCodes.FromName<VVQuantityPreFillTypeEnum>(name);
        }

        public static string ToString(VVQuantityPreFillTypeEnum value)
        {
            return value.ToString();
        }
    }

    public static class VVCodeIDType
    {
        public enum VVCodeIDTypeEnum
        {
            PrivateList = 0,
            GS1 = 1
        }

        public static VVCodeIDTypeEnum ToEnum(string name)
        {
            return EnumCodes.FromName<VVCodeIDTypeEnum>(name);
        }

        public static string ToString(VVCodeIDTypeEnum value)
        {
            return value.ToString();
        }
    }

    /// <summary>Document types by their object type codes; the dataset's VVDocumentType has the same.</summary>
    public static class VVDocumentType
    {
        public enum VVDocumentTypeEnum
        {
            None = 0,
            ARReserveInvoice = 13,
            CreditNote = 14,
            Delivery = 15,
            SalesReturn = 16,
            SalesOrder = 17,
            APReserveInvoice = 18,
            GoodsReceiptPO = 20,
            PurchaseOrder = 22,
            GoodsReceipt = 59,
            GoodsIssue = 60,
            InventoryTransfer = 67,
            PickList = 156,
            ProductionOrder = 202,
            InventoryTransferRequest = 1250000001
        }

        public static int ToInt(VVDocumentTypeEnum value)
        {
            return (int)value;
        }
    }

    public static class VVPickListBinManagementMethod
    {
        public enum VVPickListBinManagementMethodEnum
        {
            None = 0,
            Batch = 1,
            Serial = 2
        }

        public static VVPickListBinManagementMethodEnum ToEnum(int code)
        {
            return EnumCodes.FromCode<VVPickListBinManagementMethodEnum>(code);
        }
    }

    public static class VVPickStatus
    {
        public enum VVPickStatusEnum
        {
            NOT_STARTED = 0,
            IN_PROGRESS = 1,
            COMPLETED = 2
        }
    }

    public static class VVDocumentStatus
    {
        public enum VVDocumentStatusEnum
        {
            Open = 0,
            Closed = 1
        }

        public static VVDocumentStatusEnum ToEnum(string name)
        {
            return EnumCodes.FromName<VVDocumentStatusEnum>(name);
        }
    }

    public static class VVDocumentLineStatus
    {
        public enum VVDocumentLineStatusEnum
        {
            Open = 0,
            Closed = 1
        }

        public static VVDocumentLineStatusEnum ToEnum(string name)
        {
            return EnumCodes.FromName<VVDocumentLineStatusEnum>(name);
        }
    }

    public static class VVInventoryTransferType
    {
        public enum VVInventoryTransferTypeEnum
        {
            InventoryTransfer = 0,
            InventoryTransferRequest = 1
        }

        public static VVInventoryTransferTypeEnum ToEnum(string name)
        {
            return EnumCodes.FromName<VVInventoryTransferTypeEnum>(name);
        }
    }

    public static class VVCardTypes
    {
        public enum VVCardTypesEnum
        {
            Customer = 0,
            Supplier = 1,
            Lead = 2
        }

        public static VVCardTypesEnum ToEnum(string name)
        {
            return EnumCodes.FromName<VVCardTypesEnum>(name);
        }
    }
}
