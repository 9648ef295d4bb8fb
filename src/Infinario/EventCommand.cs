using System.Collections.Generic;

namespace Infinario
{
    /// <summary>
    /// Builds one named event sent to the "crm/events" route, with its properties, for the customer
    /// given by the cookie and registered name.
    /// </summary>
    public class EventCommand : Command
    {
		private const string EVENTS_API_ROUTE = "crm/events";
		
		private string CompanyToken;
		
		private string Type;
		
		private object Properties;
		
		public EventCommand(string company, string cookie, string registered, string type, object properties)
		{
			this.CompanyToken = company;
			this.Cookie = cookie;
			this.Registered = registered;
			this.Type = type;
			this.Properties = properties;
		}
		
		public override string Endpoint
		{
			get 
			{
				return EVENTS_API_ROUTE;
			}
		}
		
		public override object JsonPayload
		{
			get
			{
				Dictionary<object, object> payloadDict = new Dictionary<object, object>();
				
				payloadDict.Add("customer_ids", this.GetIdsDict());
				payloadDict.Add("company_id", this.CompanyToken);
				payloadDict.Add("type", this.Type);
				payloadDict.Add("properties", this.Properties);
				
				return payloadDict;
			}
		}
    }
}
