/// <summary>
/// A plain set of text properties describing a company record: CVR number, name, address, VAT and
/// status fields.
/// </summary>
public class RSK_companyData
{
    public string cvrNumber { get; set; }
    public string Name { get; set; }
    public string Street { get; set; }
    public string Zipcode { get; set; }
    public string City { get; set; }
    public string VAT { get; set; }
    public string ISAT { get; set; }
    public string CompanyStat { get; set; }
}
