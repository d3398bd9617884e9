/*
 * Converts one register endpoint to and from the streaming format. saveFields writes the
 * registration fields in a fixed order, and loadFields reads them back in exactly that order and
 * with the same types. loadFields accepts only data saved with version 1. Only Key through
 * RegisteredCompanyId travel the stream. RegisteredCompanyName, Comment and the flags from
 * NotRegistered on are never written, so a loaded object has them at their defaults.
 */
using System;
using Torlatec.ClientTools;
using Torlatec.Common;

namespace ZenmeTor.DebtorCreditor
{
    /// <summary>
    /// One endpoint of the Nemhandel register (NHR): the registration (key, network, service,
    /// dates) as the register and the server give it, and the flags Lookup sets for display.
    /// The participant half matches NHRLookupResponse.Participant.
    /// </summary>
    public class eDeliveryNHR : TorlatecStreamableEntity
    {
        public string Key { get; set; }
        /// <summary>
        /// Streamed as a single byte, so every value of the enum must fit in 0 to 255.
        /// </summary>
        public NHREndPointType KeyType { get; set; }
        public string UnitCVR { get; set; }
        public string UnitName { get; set; }
        public int OwnerBusinessId { get; set; }
        public int ParticipantId { get; set; }
        public string ParticipantName { get; set; }
        public int ParticipantBindingId { get; set; }
        /// <summary>
        /// ServiceId and NetworkTypeId travel as numbers and are cast back on load, so a value the
        /// enum does not define still round-trips as its number.
        /// </summary>
        public NHRServiceId ServiceId { get; set; }
        public NHRNetworkType NetworkTypeId { get; set; }
        public string CompanyName { get; set; }
        public string CompanyCVR { get; set; }
        public string EndPointURL { get; set; }
        public string EndPointContactName { get; set; }
        public string EndPointContactEmail { get; set; }
        public string EndPointRegisterName { get; set; }
        public string EndPointRegisterCVR { get; set; }
        /// <summary>
        /// Both dates go through writeSmallDateTime and must be read back with readSmallDateTime at
        /// the same position in the sequence.
        /// </summary>
        public DateTime ActivationDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public bool IsTest { get; set; }
        public bool NESUBL5 { get; set; }
        public bool ReceiveInvoice { get; set; }
        public bool ReceiveOrder { get; set; }
        public bool ReceiveStatement { get; set; }
        public int RegisteredCompanyId { get; set; }
        public string RegisteredCompanyName { get; set; }
        public string Comment { get; set; }
        /// <summary>
        /// This flag and all the ones below exist only in memory; streaming an object drops them.
        /// </summary>
        public bool NotRegistered { get; set; }
        public bool RegisteredUC { get; set; }
        public bool OtherProvider { get; set; }
        public bool Unregister { get; set; }
        public bool FutureRegister { get; set; }
        public bool IsCompanyAddress { get; set; }
        public bool NoCompanyRef { get; set; }
        public bool ChangeCompanyNoAccess { get; set; }

        /// <summary>
        /// A change to the stream layout has to raise this number, and loadFields has to accept the
        /// older one, because it currently refuses anything but 1.
        /// </summary>
        public int Version(int ClientAPIVersion) { return 1; }
        public int ClassId() { return 120; }

        /// <summary>
        /// The order of these writes is the wire format: any field added, removed or moved here
        /// must be matched at the same point in loadFields.
        /// </summary>
        public void saveFields(CustomWriter w, int SaveVersion)
        {
            w.write(Key);
            w.write((byte)KeyType);
            w.write(UnitCVR);
            w.write(UnitName);
            // The ids go through writeNum and come back from readNum with a cast to int.
            w.writeNum(OwnerBusinessId);
            w.writeNum(ParticipantId);
            w.write(ParticipantName);
            w.writeNum(ParticipantBindingId);
            w.writeNum((int)ServiceId);
            w.writeNum((int)NetworkTypeId);
            w.write(CompanyName);
            w.write(CompanyCVR);
            w.write(EndPointURL);
            w.write(EndPointContactName);
            w.write(EndPointContactEmail);
            w.write(EndPointRegisterName);
            w.write(EndPointRegisterCVR);
            StreamingManager.writeSmallDateTime(ActivationDate, w);
            StreamingManager.writeSmallDateTime(ExpirationDate, w);
            w.write(IsTest);
            w.write(NESUBL5);
            w.write(ReceiveInvoice);
            w.write(ReceiveOrder);
            w.write(ReceiveStatement);
            w.writeNum(RegisteredCompanyId);
        }

        public void loadFields(CustomReader r, int SavedWithVersion)
        {
            // Any other saved version is handed to VersionException.Exit before a single field is
            // read.
            if (SavedWithVersion != 1)
                VersionException.Exit(this, SavedWithVersion);
            Key = r.readString();
            KeyType = (NHREndPointType)r.readByte();
            UnitCVR = r.readString();
            UnitName = r.readString();
            OwnerBusinessId = (int)r.readNum();
            ParticipantId = (int)r.readNum();
            ParticipantName = r.readString();
            ParticipantBindingId = (int)r.readNum();
            ServiceId = (NHRServiceId)r.readNum();
            NetworkTypeId = (NHRNetworkType)r.readNum();
            CompanyName = r.readString();
            CompanyCVR = r.readString();
            EndPointURL = r.readString();
            EndPointContactName = r.readString();
            EndPointContactEmail = r.readString();
            EndPointRegisterName = r.readString();
            EndPointRegisterCVR = r.readString();
            ActivationDate = StreamingManager.readSmallDateTime(r);
            ExpirationDate = StreamingManager.readSmallDateTime(r);
            IsTest = r.readBoolean();
            NESUBL5 = r.readBoolean();
            ReceiveInvoice = r.readBoolean();
            ReceiveOrder = r.readBoolean();
            ReceiveStatement = r.readBoolean();
            // RegisteredCompanyId is the last field in the stream, so reading stops here.
            RegisteredCompanyId = (int)r.readNum();
        }
    }
}
