using BravoLia.Modules.CDK.Interfaces;
using BravoLia.Modules.Commons.Interfaces;
using Newtonsoft.Json;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

namespace BravoLia.Modules.CDK.Models;

/// <summary>
/// Represents the customer model.
/// </summary>
[XmlRoot(ElementName = "Customer", Namespace = "http://www.dmotorworks.com/pip-extract-customer")]
public class CustomerModel : ICustomerModel
{

    /// <summary>
    /// Gets or sets the address.
    /// </summary>
    public string Address { get; set; }

    /// <summary>
    /// Gets or sets the second line of the address.
    /// </summary>
    public string AddressSecondLine { get; set; }

    /// <summary>
    /// Gets or sets the birth date.
    /// </summary>
    public string BirthDate { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether email is blocked.
    /// </summary>
    public string BlockEMail { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether mail is blocked.
    /// </summary>
    public string BlockMail { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether phone is blocked.
    /// </summary>
    public string BlockPhone { get; set; }

    /// <summary>
    /// Gets or sets the business phone number.
    /// </summary>
    public string BusinessPhone { get; set; }

    /// <summary>
    /// Gets or sets the business phone extension.
    /// </summary>
    public string BusinessPhoneExt { get; set; }

    /// <summary>
    /// Gets or sets the cellular phone number.
    /// </summary>
    public string Cellular { get; set; }

    /// <summary>
    /// Gets or sets the city.
    /// </summary>
    public string City { get; set; }

    /// <summary>
    /// Gets or sets the comment.
    /// </summary>
    public string Comment { get; set; }

    /// <summary>
    /// Gets or sets the comment date.
    /// </summary>
    public string CommentDate { get; set; }

    /// <summary>
    /// Gets or sets the contact method.
    /// </summary>
    public string ContactMethod { get; set; }

    /// <summary>
    /// Gets or sets the country.
    /// </summary>
    public string Country { get; set; }

    /// <summary>
    /// Gets or sets the county.
    /// </summary>
    public string County { get; set; }

    /// <summary>
    /// Gets or sets the credit limit.
    /// </summary>
    public string CreditLimit { get; set; }

    /// <summary>
    /// Gets or sets the current due.
    /// </summary>
    public string CurrentDue { get; set; }

    /// <summary>
    /// Gets or sets the customer number.
    /// </summary>
    public string CustNo { get; set; }

    /// <summary>
    /// Gets or sets the date added.
    /// </summary>
    public string DateAdded { get; set; }

    /// <summary>
    /// Gets or sets the delete data date.
    /// </summary>
    public string DeleteDataDate { get; set; }

    /// <summary>
    /// Gets or sets the delete data time.
    /// </summary>
    public string DeleteDataTime { get; set; }

    /// <summary>
    /// Gets or sets the driver license expiration date.
    /// </summary>
    public string DriverLicenseExpDate { get; set; }

    /// <summary>
    /// Gets or sets the driver license state or province.
    /// </summary>
    public string DriverLicenseStOrProv { get; set; }

    /// <summary>
    /// Gets or sets the email address.
    /// </summary>
    public string Email { get; set; }

    /// <summary>
    /// Gets or sets the secondary email address.
    /// </summary>
    public string Email2 { get; set; }

    /// <summary>
    /// Gets or sets the third email address.
    /// </summary>
    public string Email3 { get; set; }

    /// <summary>
    /// Gets or sets the email description.
    /// </summary>
    public string EmailDesc { get; set; }

    /// <summary>
    /// Gets or sets the secondary email description.
    /// </summary>
    public string EmailDesc2 { get; set; }

    /// <summary>
    /// Gets or sets the third email description.
    /// </summary>
    public string EmailDesc3 { get; set; }

    /// <summary>
    /// Gets or sets the employer.
    /// </summary>
    public string Employer { get; set; }

    /// <summary>
    /// Gets or sets the error level.
    /// </summary>
    public string ErrorLevel { get; set; }

    /// <summary>
    /// Gets or sets the error message.
    /// </summary>
    public string ErrorMessage { get; set; }

    /// <summary>
    /// Gets or sets the first name.
    /// </summary>
    public string FirstName { get; set; }

    /// <summary>
    /// Gets or sets the gender.
    /// </summary>
    public string Gender { get; set; }

    /// <summary>
    /// Gets or sets the home fax number.
    /// </summary>
    public string HomeFax { get; set; }

    /// <summary>
    /// Gets or sets the home phone number.
    /// </summary>
    public string HomePhone { get; set; }

    /// <summary>
    /// Gets or sets the host item ID.
    /// </summary>
    public string HostItemID { get; set; }

    /// <summary>
    /// Gets or sets the insurance agency.
    /// </summary>
    public string InsAgency { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent.
    /// </summary>
    public string InsAgent { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's first address line.
    /// </summary>
    public string InsAgentAddress1 { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's second address line.
    /// </summary>
    public string InsAgentAddress2 { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's city.
    /// </summary>
    public string InsAgentCity { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's phone number.
    /// </summary>
    public string InsAgentPhone { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's state.
    /// </summary>
    public string InsAgentState { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's zip or postal code.
    /// </summary>
    public string InsAgentZipOrPostalCode { get; set; }

    /// <summary>
    /// Gets or sets the insurance company.
    /// </summary>
    public string InsCompany { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's first address line.
    /// </summary>
    public string InsCompanyAddress1 { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's second address line.
    /// </summary>
    public string InsCompanyAddress2 { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's city.
    /// </summary>
    public string InsCompanyCity { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's phone number.
    /// </summary>
    public string InsCompanyPhone { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's state.
    /// </summary>
    public string InsCompanyState { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's zip or postal code.
    /// </summary>
    public string InsCompanyZipOrPostalCode { get; set; }

    /// <summary>
    /// Gets or sets the insurance policy expiration date.
    /// </summary>
    public string InsPolicyExpDate { get; set; }

    /// <summary>
    /// Gets or sets the insurance policy number.
    /// </summary>
    public string InsPolicyNo { get; set; }

    /// <summary>
    /// Gets or sets the insurance verified by.
    /// </summary>
    public string InsVerifiedBy { get; set; }

    /// <summary>
    /// Gets or sets the insurance verified date.
    /// </summary>
    public string InsVerifiedDate { get; set; }

    /// <summary>
    /// Gets or sets the language.
    /// </summary>
    public string Language { get; set; }

    /// <summary>
    /// Gets or sets the last name.
    /// </summary>
    public string LastName { get; set; }

    /// <summary>
    /// Gets or sets the last updated date.
    /// </summary>
    public string LastUpdated { get; set; }

    /// <summary>
    /// Gets or sets the mailability.
    /// </summary>
    public string Mailability { get; set; }

    /// <summary>
    /// Gets or sets the middle name.
    /// </summary>
    public string MiddleName { get; set; }

    /// <summary>
    /// Gets or sets the first full name or the company name of the customer.
    /// </summary>
    public string Name1 { get; set; }

    /// <summary>
    /// Gets or sets the second name's company.
    /// </summary>
    public string Name2Company { get; set; }

    /// <summary>
    /// Gets or sets the second name's first name.
    /// </summary>
    public string Name2First { get; set; }

    /// <summary>
    /// Gets or sets the second name's last name.
    /// </summary>
    public string Name2Last { get; set; }

    /// <summary>
    /// Gets or sets the second name's middle name.
    /// </summary>
    public string Name2Middle { get; set; }

    /// <summary>
    /// Gets or sets the second name's suffix.
    /// </summary>
    public string Name2Suffix { get; set; }

    /// <summary>
    /// Gets or sets the second name's title.
    /// </summary>
    public string Name2Title { get; set; }

    /// <summary>
    /// Gets or sets the first name's balances.
    /// </summary>
    public string NameBalances1 { get; set; }

    /// <summary>
    /// Gets or sets the name code.
    /// </summary>
    public string NameCode { get; set; }

    /// <summary>
    /// Gets or sets the name's company.
    /// </summary>
    public string NameCompany { get; set; }

    /// <summary>
    /// Gets or sets the name's suffix.
    /// </summary>
    public string NameSuffix { get; set; }

    /// <summary>
    /// Gets or sets the name's title.
    /// </summary>
    public string NameTitle { get; set; }

    /// <summary>
    /// Gets or sets the opt-out date.
    /// </summary>
    public string OptOutDate { get; set; }
    /// <summary>
    /// Gets or sets the opt-out time.
    /// </summary>
    public string OptOutTime { get; set; }

    /// <summary>
    /// Gets or sets the overdue days.
    /// </summary>
    public string Over120Due { get; set; }

    /// <summary>
    /// Gets or sets the overdue days.
    /// </summary>
    public string Over30Due { get; set; }

    /// <summary>
    /// Gets or sets the overdue days.
    /// </summary>
    public string Over60Due { get; set; }

    /// <summary>
    /// Gets or sets the overdue days.
    /// </summary>
    public string Over90Due { get; set; }

    /// <summary>
    /// Gets or sets the pager.
    /// </summary>
    public string Pager { get; set; }

    /// <summary>
    /// Gets or sets the parts counter code.
    /// </summary>
    public string PartsCounterCode { get; set; }

    /// <summary>
    /// Gets or sets the parts flag.
    /// </summary>
    public string PartsFlag { get; set; }

    /// <summary>
    /// Gets or sets the parts type.
    /// </summary>
    public string PartsType { get; set; }

    /// <summary>
    /// Gets or sets the preferred contact day.
    /// </summary>
    public string PreferredContactDay { get; set; }

    /// <summary>
    /// Gets or sets the preferred contact method.
    /// </summary>
    public string PreferredContactMethod { get; set; }

    /// <summary>
    /// Gets or sets the preferred contact time.
    /// </summary>
    public string PreferredContactTime { get; set; }

    /// <summary>
    /// Gets or sets the preferred language.
    /// </summary>
    public string PreferredLanguage { get; set; }

    /// <summary>
    /// Gets or sets the sale type.
    /// </summary>
    public string SaleType { get; set; }

    /// <summary>
    /// Gets or sets the secondary home phone number.
    /// </summary>
    public string SecondaryHomePhone { get; set; }

    /// <summary>
    /// Gets or sets the service customer.
    /// </summary>
    public string ServiceCustomer { get; set; }

    /// <summary>
    /// Gets or sets the special instructions.
    /// </summary>
    public string SpecInstructions { get; set; }

    /// <summary>
    /// Gets or sets the first line of the 2nd special instructions.
    /// </summary>
    public string SpecInstructions2 { get; set; }

    /// <summary>
    /// Gets or sets the first line of the 3rd special instructions.
    /// </summary>
    public string SpecInstructions3 { get; set; }

    /// <summary>
    /// Gets or sets the first line of the 4th special instructions.
    /// </summary>
    public string SpecInstructions4 { get; set; }

    /// <summary>
    /// Gets or sets the first line of the 5th special instructions.
    /// </summary>
    public string SpecInstructions5 { get; set; }

    /// <summary>
    /// Gets or sets the state.
    /// </summary>
    public string State { get; set; }

    /// <summary>
    /// Gets or sets the tax code.
    /// </summary>
    public string TaxCode { get; set; }

    /// <summary>
    /// Gets or sets the telephone number.
    /// </summary>
    public string Telephone { get; set; }

    /// <summary>
    /// Gets or sets the text message carrier.
    /// </summary>
    public string TextMessageCarrier { get; set; }

    /// <summary>
    /// Gets or sets the text message phone.
    /// </summary>
    public string TextMessagePhone { get; set; }

    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    public string Title1 { get; set; }

    /// <summary>
    /// Gets or sets the zip or postal code.
    /// </summary>
    public string ZipOrPostalCode { get; set; }

}
