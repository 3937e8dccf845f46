/*
 * Describes the people records for XML serialization: People wraps an array of PeoplePerson rows,
 * and each row is a flat set of public read-write properties of string, int, bool and DateTime
 * type with no behaviour of its own.
 */
using System;
using System.Xml.Serialization;
using FenviTec.Publisher.Data.Interfaces;

namespace FenviTec.Publisher.Data.DataEntities
{
    /// <summary>
    /// The People entity set, as kept in App_Data/People.xml.
    /// </summary>
    public class People : IDataEntities<PeoplePerson>
    {
        /// <summary>
        /// Each row is written as a sibling Person element directly under the root rather than
        /// inside an Items wrapper element.
        /// </summary>
        [XmlElement("Person")]
        public PeoplePerson[] Items { get; set; }
    }

    /// <summary>
    /// A row of the People entity set.
    /// </summary>
    public class PeoplePerson : IDataEntity
    {
        /// <summary>
        /// XmlSerializer matches elements to properties by name, so renaming any property here
        /// stops it reading the same element from existing files.
        /// </summary>
        public int ID { get; set; }
        public string Title { get; set; }
        public string Name { get; set; }
        public string Surname { get; set; }
        public string Organisation { get; set; }
        public string Email { get; set; }
        public string MobileNo { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Seed { get; set; }
        public string Pin { get; set; }
        public string SessionGUID { get; set; }
        public string Roles { get; set; }
        public string DefaultURL { get; set; }
        public string RegisteredWebsite { get; set; }
        /// <summary>
        /// For the bool, int and DateTime properties, an absent element leaves the type's default,
        /// such as false, 0 or DateTime.MinValue, which reads the same as a stored value.
        /// </summary>
        public bool RememberMe { get; set; }
        public int NoTimesLoggedIn { get; set; }
        public DateTime LastLoginDateTime { get; set; }
        public DateTime RegisteredDateTime { get; set; }
        public DateTime DateOfBirthDateTime { get; set; }
        public bool ReceiveEmail { get; set; }
        public bool UserChangedDetails { get; set; }
        public bool Active { get; set; }
        public DateTime ActiveChangeDateTime { get; set; }
        public bool AcceptedTermsAndConditions { get; set; }
        public bool AcceptedPrivacyPolicy { get; set; }
        public bool DirectDebitSetup { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string City { get; set; }
        public string Region { get; set; }
        public string PostalCode { get; set; }
        public string TelNo { get; set; }
        public string BankName { get; set; }
        public string BankAddress1 { get; set; }
        public string BankAddress2 { get; set; }
        public string BankAddress3 { get; set; }
        public string BankCity { get; set; }
        public string BankRegion { get; set; }
        public string BankPostalCode { get; set; }
        public string BankSortCode { get; set; }
        public string BankAccountNo { get; set; }
    }
}
