using BravoLia.Modules.Commons.Interfaces;
using Newtonsoft.Json;

namespace BravoLia.Modules.CDK.Models;

/// <summary>
/// Represents the customer data export model.
/// </summary>
internal class CustomerExportModel : IHasBigID
{

    /// <summary>
    /// Gets or sets the address.
    /// </summary>
    [JsonIgnore]
    public string Address { get; set; }

    /// <summary>
    /// Gets or sets the second line of the address.
    /// </summary>
    [JsonIgnore]
    public string AddressSecondLine { get; set; }

    /// <summary>
    /// Gets or sets the birth date.
    /// </summary>
    [JsonIgnore]
    public string BirthDate { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether email is blocked.
    /// </summary>
    [JsonIgnore]
    public string BlockEMail { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether mail is blocked.
    /// </summary>
    [JsonIgnore]
    public string BlockMail { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether phone is blocked.
    /// </summary>
    [JsonIgnore]
    public string BlockPhone { get; set; }

    /// <summary>
    /// Gets or sets the business phone number.
    /// </summary>
    [JsonIgnore]
    public string BusinessPhone { get; set; }

    /// <summary>
    /// Gets or sets the business phone extension.
    /// </summary>
    [JsonIgnore]
    public string BusinessPhoneExt { get; set; }

    /// <summary>
    /// Gets or sets the cellular phone number.
    /// </summary>
    [JsonIgnore]
    public string Cellular { get; set; }

    /// <summary>
    /// Gets or sets the city.
    /// </summary>
    [JsonIgnore]
    public string City { get; set; }

    /// <summary>
    /// Gets or sets the comment.
    /// </summary>
    [JsonIgnore]
    public string Comment { get; set; }

    /// <summary>
    /// Gets or sets the comment date.
    /// </summary>
    [JsonIgnore]
    public string CommentDate { get; set; }

    /// <summary>
    /// Gets or sets the contact method.
    /// </summary>
    [JsonIgnore]
    public string ContactMethod { get; set; }

    /// <summary>
    /// Gets or sets the country.
    /// </summary>
    [JsonIgnore]
    public string Country { get; set; }

    /// <summary>
    /// Gets or sets the county.
    /// </summary>
    [JsonIgnore]
    public string County { get; set; }

    /// <summary>
    /// Gets or sets the credit limit.
    /// </summary>
    [JsonIgnore]
    public string CreditLimit { get; set; }

    /// <summary>
    /// Gets or sets the current due.
    /// </summary>
    [JsonIgnore]
    public string CurrentDue { get; set; }

    /// <summary>
    /// Gets or sets the customer number.
    /// </summary>
    public string CustNo { get; set; }

    /// <summary>
    /// Gets or sets the date added.
    /// </summary>
    [JsonIgnore]
    public string DateAdded { get; set; }

    /// <summary>
    /// Gets or sets the delete data date.
    /// </summary>
    [JsonIgnore]
    public string DeleteDataDate { get; set; }

    /// <summary>
    /// Gets or sets the delete data time.
    /// </summary>
    [JsonIgnore]
    public string DeleteDataTime { get; set; }

    /// <summary>
    /// Gets or sets the driver license expiration date.
    /// </summary>
    [JsonIgnore]
    public string DriverLicenseExpDate { get; set; }

    /// <summary>
    /// Gets or sets the driver license state or province.
    /// </summary>
    [JsonIgnore]
    public string DriverLicenseStOrProv { get; set; }

    /// <summary>
    /// Gets or sets the email address.
    /// </summary>
    [JsonIgnore]
    public string Email { get; set; }

    /// <summary>
    /// Gets or sets the secondary email address.
    /// </summary>
    [JsonIgnore]
    public string Email2 { get; set; }

    /// <summary>
    /// Gets or sets the third email address.
    /// </summary>
    [JsonIgnore]
    public string Email3 { get; set; }

    /// <summary>
    /// Gets or sets the email description.
    /// </summary>
    [JsonIgnore]
    public string EmailDesc { get; set; }

    /// <summary>
    /// Gets or sets the secondary email description.
    /// </summary>
    [JsonIgnore]
    public string EmailDesc2 { get; set; }

    /// <summary>
    /// Gets or sets the third email description.
    /// </summary>
    [JsonIgnore]
    public string EmailDesc3 { get; set; }

    /// <summary>
    /// Gets or sets the employer.
    /// </summary>
    [JsonIgnore]
    public string Employer { get; set; }

    /// <summary>
    /// Gets or sets the error level.
    /// </summary>
    [JsonIgnore]
    public string ErrorLevel { get; set; }

    /// <summary>
    /// Gets or sets the error message.
    /// </summary>
    [JsonIgnore]
    public string ErrorMessage { get; set; }

    /// <summary>
    /// Gets or sets the first name.
    /// </summary>
    [JsonIgnore]
    public string FirstName { get; set; }

    /// <summary>
    /// Gets or sets the gender.
    /// </summary>
    [JsonIgnore]
    public string Gender { get; set; }

    /// <summary>
    /// Gets or sets the home fax number.
    /// </summary>
    [JsonIgnore]
    public string HomeFax { get; set; }

    /// <summary>
    /// Gets or sets the home phone number.
    /// </summary>
    [JsonIgnore]
    public string HomePhone { get; set; }

    /// <summary>
    /// Gets or sets the host item ID.
    /// </summary>
    [JsonIgnore]
    public string HostItemID { get; set; }

    /// <summary>
    /// Gets or sets the insurance agency.
    /// </summary>
    [JsonIgnore]
    public string InsAgency { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent.
    /// </summary>
    [JsonIgnore]
    public string InsAgent { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's first address line.
    /// </summary>
    [JsonIgnore]
    public string InsAgentAddress1 { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's second address line.
    /// </summary>
    [JsonIgnore]
    public string InsAgentAddress2 { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's city.
    /// </summary>
    [JsonIgnore]
    public string InsAgentCity { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's phone number.
    /// </summary>
    [JsonIgnore]
    public string InsAgentPhone { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's state.
    /// </summary>
    [JsonIgnore]
    public string InsAgentState { get; set; }

    /// <summary>
    /// Gets or sets the insurance agent's zip or postal code.
    /// </summary>
    [JsonIgnore]
    public string InsAgentZipOrPostalCode { get; set; }

    /// <summary>
    /// Gets or sets the insurance company.
    /// </summary>
    [JsonIgnore]
    public string InsCompany { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's first address line.
    /// </summary>
    [JsonIgnore]
    public string InsCompanyAddress1 { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's second address line.
    /// </summary>
    [JsonIgnore]
    public string InsCompanyAddress2 { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's city.
    /// </summary>
    [JsonIgnore]
    public string InsCompanyCity { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's phone number.
    /// </summary>
    [JsonIgnore]
    public string InsCompanyPhone { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's state.
    /// </summary>
    [JsonIgnore]
    public string InsCompanyState { get; set; }

    /// <summary>
    /// Gets or sets the insurance company's zip or postal code.
    /// </summary>
    [JsonIgnore]
    public string InsCompanyZipOrPostalCode { get; set; }

    /// <summary>
    /// Gets or sets the insurance policy expiration date.
    /// </summary>
    [JsonIgnore]
    public string InsPolicyExpDate { get; set; }

    /// <summary>
    /// Gets or sets the insurance policy number.
    /// </summary>
    [JsonIgnore]
    public string InsPolicyNo { get; set; }

    /// <summary>
    /// Gets or sets the insurance verified by.
    /// </summary>
    [JsonIgnore]
    public string InsVerifiedBy { get; set; }

    /// <summary>
    /// Gets or sets the insurance verified date.
    /// </summary>
    [JsonIgnore]
    public string InsVerifiedDate { get; set; }

    /// <summary>
    /// Gets or sets the language.
    /// </summary>
    [JsonIgnore]
    public string Language { get; set; }

    /// <summary>
    /// Gets or sets the last name.
    /// </summary>
    [JsonIgnore]
    public string LastName { get; set; }

    /// <summary>
    /// Gets or sets the last updated date.
    /// </summary>
    [JsonIgnore]
    public string LastUpdated { get; set; }

    /// <summary>
    /// Gets or sets the mailability.
    /// </summary>
    [JsonIgnore]
    public string Mailability { get; set; }

    /// <summary>
    /// Gets or sets the middle name.
    /// </summary>
    [JsonIgnore]
    public string MiddleName { get; set; }

    /// <summary>
    /// Gets or sets the first full name or the company name of the customer.
    /// </summary>
    [JsonIgnore]
    public string Name1 { get; set; }

    /// <summary>
    /// Gets or sets the second name's company.
    /// </summary>
    [JsonIgnore]
    public string Name2Company { get; set; }

    /// <summary>
    /// Gets or sets the second name's first name.
    /// </summary>
    [JsonIgnore]
    public string Name2First { get; set; }

    /// <summary>
    /// Gets or sets the second name's last name.
    /// </summary>
    [JsonIgnore]
    public string Name2Last { get; set; }

    /// <summary>
    /// Gets or sets the second name's middle name.
    /// </summary>
    [JsonIgnore]
    public string Name2Middle { get; set; }

    /// <summary>
    /// Gets or sets the second name's suffix.
    /// </summary>
    [JsonIgnore]
    public string Name2Suffix { get; set; }

    /// <summary>
    /// Gets or sets the second name's title.
    /// </summary>
    [JsonIgnore]
    public string Name2Title { get; set; }

    /// <summary>
    /// Gets or sets the first name's balances.
    /// </summary>
    [JsonIgnore]
    public string NameBalances1 { get; set; }

    /// <summary>
    /// Gets or sets the name code.
    /// </summary>
    [JsonIgnore]
    public string NameCode { get; set; }

    /// <summary>
    /// Gets or sets the name's company.
    /// </summary>
    [JsonIgnore]
    public string NameCompany { get; set; }

    /// <summary>
    /// Gets or sets the name's suffix.
    /// </summary>
    [JsonIgnore]
    public string NameSuffix { get; set; }

    /// <summary>
    /// Gets or sets the name's title.
    /// </summary>
    [JsonIgnore]
    public string NameTitle { get; set; }

    /// <summary>
    /// Gets or sets the opt-out date.
    /// </summary>
    [JsonIgnore]
    public string OptOutDate { get; set; }
    /// <summary>
    /// Gets or sets the opt-out time.
    /// </summary>
    [JsonIgnore]
    public string OptOutTime { get; set; }

    /// <summary>
    /// Gets or sets the overdue days.
    /// </summary>
    [JsonIgnore]
    public string Over120Due { get; set; }

    /// <summary>
    /// Gets or sets the overdue days.
    /// </summary>
    [JsonIgnore]
    public string Over30Due { get; set; }

    /// <summary>
    /// Gets or sets the overdue days.
    /// </summary>
    [JsonIgnore]
    public string Over60Due { get; set; }

    /// <summary>
    /// Gets or sets the overdue days.
    /// </summary>
    [JsonIgnore]
    public string Over90Due { get; set; }

    /// <summary>
    /// Gets or sets the pager.
    /// </summary>
    [JsonIgnore]
    public string Pager { get; set; }

    /// <summary>
    /// Gets or sets the parts counter code.
    /// </summary>
    [JsonIgnore]
    public string PartsCounterCode { get; set; }

    /// <summary>
    /// Gets or sets the parts flag.
    /// </summary>
    [JsonIgnore]
    public string PartsFlag { get; set; }

    /// <summary>
    /// Gets or sets the parts type.
    /// </summary>
    [JsonIgnore]
    public string PartsType { get; set; }

    /// <summary>
    /// Gets or sets the preferred contact day.
    /// </summary>
    [JsonIgnore]
    public string PreferredContactDay { get; set; }

    /// <summary>
    /// Gets or sets the preferred contact method.
    /// </summary>
    [JsonIgnore]
    public string PreferredContactMethod { get; set; }

    /// <summary>
    /// Gets or sets the preferred contact time.
    /// </summary>
    [JsonIgnore]
    public string PreferredContactTime { get; set; }

    /// <summary>
    /// Gets or sets the preferred language.
    /// </summary>
    [JsonIgnore]
    public string PreferredLanguage { get; set; }

    /// <summary>
    /// Gets or sets the sale type.
    /// </summary>
    [JsonIgnore]
    public string SaleType { get; set; }

    /// <summary>
    /// Gets or sets the secondary home phone number.
    /// </summary>
    [JsonIgnore]
    public string SecondaryHomePhone { get; set; }

    /// <summary>
    /// Gets or sets the service customer.
    /// </summary>
    [JsonIgnore]
    public string ServiceCustomer { get; set; }

    /// <summary>
    /// Gets or sets the special instructions.
    /// </summary>
    [JsonIgnore]
    public string SpecInstructions { get; set; }

    /// <summary>
    /// Gets or sets the first line of the 2nd special instructions.
    /// </summary>
    [JsonIgnore]
    public string SpecInstructions2 { get; set; }

    /// <summary>
    /// Gets or sets the first line of the 3rd special instructions.
    /// </summary>
    [JsonIgnore]
    public string SpecInstructions3 { get; set; }

    /// <summary>
    /// Gets or sets the first line of the 4th special instructions.
    /// </summary>
    [JsonIgnore]
    public string SpecInstructions4 { get; set; }

    /// <summary>
    /// Gets or sets the first line of the 5th special instructions.
    /// </summary>
    [JsonIgnore]
    public string SpecInstructions5 { get; set; }

    /// <summary>
    /// Gets or sets the state.
    /// </summary>
    [JsonIgnore]
    public string State { get; set; }

    /// <summary>
    /// Gets or sets the tax code.
    /// </summary>
    [JsonIgnore]
    public string TaxCode { get; set; }

    /// <summary>
    /// Gets or sets the telephone number.
    /// </summary>
    [JsonIgnore]
    public string Telephone { get; set; }

    /// <summary>
    /// Gets or sets the text message carrier.
    /// </summary>
    [JsonIgnore]
    public string TextMessageCarrier { get; set; }

    /// <summary>
    /// Gets or sets the text message phone.
    /// </summary>
    [JsonIgnore]
    public string TextMessagePhone { get; set; }

    /// <summary>
    /// Gets or sets the title.
    /// </summary>
    [JsonIgnore]
    public string Title1 { get; set; }

    /// <summary>
    /// Gets or sets the zip or postal code.
    /// </summary>
    [JsonIgnore]
    public string ZipOrPostalCode { get; set; }

    [JsonIgnore]
    public string BigID { get; set; }

}
