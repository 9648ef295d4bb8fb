/*
 * A command that sends customer data to the "crm/customers" route. Its JSON payload holds the
 * inherited id dictionary, the company token and optional properties.
 */
using System.Collections.Generic;

namespace Infinario
{
    public class CustomerCommand : Command
    {
		private const string CUSTOMERS_API_ROUTE = "crm/customers";
		
		private string CompanyToken;
		
		private object Properties;
		
		public CustomerCommand(string company, string cookie, string registered, object properties)
		{
			this.CompanyToken = company;
			// Cookie and Registered are members inherited from Command.
			this.Cookie = cookie;
			this.Registered = registered;
			this.Properties = properties;
		}
		
		public override string Endpoint
		{
			get 
			{
				return CUSTOMERS_API_ROUTE;
			}
		}
		
		public override object JsonPayload
		{
			get
			{
				Dictionary<object, object> payloadDict = new Dictionary<object, object>();
				
				payloadDict.Add("ids", this.GetIdsDict());
				payloadDict.Add("company_id", this.CompanyToken);
				
				// When properties is null, the key is left out entirely rather than sent as null.
				if (this.Properties != null) 
				{
					payloadDict.Add("properties", this.Properties);
				}
				
				return payloadDict;
			}
		}
    }
}
