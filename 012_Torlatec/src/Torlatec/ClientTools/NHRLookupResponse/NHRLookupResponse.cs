/*
 * Declares plain classes that mirror a nested JSON document, with Root at the top. Root carries
 * one Adresse and a list of Modtagere, and each Modtagere pairs one Participant with its
 * ProfileRoles. A ProfileRole points to a Profile, a Role and a DocumentStandard, and each of a
 * Participant's ParticipantBindings holds an OwnerService. No member has a JSON attribute, so
 * Json.NET binds keys to properties by name and falls back to case-insensitive matching by
 * default.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Torlatec.ClientTools.NHRLookupResponse
{
    public class DocumentStandard
    {
        public int id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Typed object, so whatever token arrives (null, text, number or nested object) is
        /// accepted with no check of its shape.
        /// </summary>
        public object documentStandardId { get; set; }
    }

    public class Modtagere
    {
        public Participant participant { get; set; }
        public List<ProfileRole> profileRoles { get; set; }
    }

    public class Participant
    {
        public int Id { get; set; }
        /// <summary>
        /// Non-nullable long: a JSON null here makes Json.NET throw rather than store zero, unlike
        /// the object-typed lastModified on OwnerService and ParticipantBinding.
        /// </summary>
        public long lastModified { get; set; }
        public int OwnerBusinessId { get; set; }
        public string Key { get; set; }
        public string KeyType { get; set; }
        public string UnitCVR { get; set; }
        public object Group { get; set; }
        public List<ParticipantBinding> ParticipantBindings { get; set; }
        public string UnitName { get; set; }
        /// <summary>
        /// Json.NET parses this from a date string, and a missing key leaves it at
        /// DateTime.MinValue.
        /// </summary>
        public DateTime lastModifiedString { get; set; }
    }

    public class Profile
    {
        public int id { get; set; }
        public string name { get; set; }
        public string description { get; set; }
        public object profileId { get; set; }
        public object profileGroup { get; set; }
        public int profileGroupId { get; set; }
        public bool nemhandelAs4Enabled { get; set; }
        public bool peppolEnabled { get; set; }
        /// <summary>
        /// Kept apart from peppolEnabled because the two names differ by more than case, so each
        /// binds only its own key.
        /// </summary>
        public bool IsPeppolEnabled { get; set; }
    }

    public class ProfileRole
    {
        public int id { get; set; }
        public Profile profile { get; set; }
        public Role role { get; set; }
        public int networkTypeId { get; set; }
        public string networkTypeName { get; set; }
        public DocumentStandard documentStandard { get; set; }
    }

    public class Role
    {
        public int id { get; set; }
        public string name { get; set; }
        public object roleId { get; set; }
    }

    public class Root
    {
        public string cvrNummer { get; set; }
        public string virksomhedsForm { get; set; }
        public List<string> binavne { get; set; }
        public string virksomhedsNavnFormel { get; set; }
        public Adresse adresse { get; set; }
        /// <summary>
        /// Lists have no initializer, so an absent key leaves them null and callers must check
        /// before iterating.
        /// </summary>
        public List<Modtagere> modtagere { get; set; }
        public string kontaktperson { get; set; }
        public string status { get; set; }
    }

    public class Adresse
    {
        public object fritekst { get; set; }
        public string vejnavn { get; set; }
        public object bogstavTil { get; set; }
        public object conavn { get; set; }
        public object bogstavFra { get; set; }
        /// <summary>
        /// An int field stays zero when its key is missing, but a JSON null here throws during
        /// deserialization.
        /// </summary>
        public int husnummerFra { get; set; }
        public object postboks { get; set; }
        public int postnummer { get; set; }
        public object etage { get; set; }
        public object husnummerTil { get; set; }
        public object sidedoer { get; set; }
        public string landekode { get; set; }
        public string postdistrikt { get; set; }
    }
    public class OwnerService
    {
        public string type { get; set; }
        public object profilingName { get; set; }
        public int Id { get; set; }
        public object lastModified { get; set; }
        public int NetworkTypeId { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public int OwnerBusinessId { get; set; }
        public bool CanConsolidate { get; set; }
        public string EndpointReference { get; set; }
        public string Certificate { get; set; }
        public string ContactName { get; set; }
        public string ContactEmail { get; set; }
        public int ProfilingId { get; set; }
        public bool IsTest { get; set; }
        public DateTime lastModifiedString { get; set; }
    }

    public class ParticipantBinding
    {
        public int Id { get; set; }
        public object lastModified { get; set; }
        public int NetworkTypeId { get; set; }
        /// <summary>
        /// Nullable long, so a JSON null binds cleanly here, while non-nullable numbers such as
        /// ownerServiceId reject it.
        /// </summary>
        public long? ActivationDate { get; set; }
        public long? ExpirationDate { get; set; }
        public int ownerServiceId { get; set; }
        public OwnerService OwnerService { get; set; }
        public DateTime lastModifiedString { get; set; }
    }
}
