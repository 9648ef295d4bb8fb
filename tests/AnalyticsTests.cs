using System.Collections.Generic;
using Infinario;
using Xunit;

public class AnalyticsTests
{
    [Fact]
    public void ReportsReachTheSdkAsNamedEventsAndPlayerAttributesAsACustomerUpdate()
    {
        InfinarioController.Instance.Identify("Rocky");
        InfinarioController.Instance.ReportUpgrade("offense", 3);
        SentCommand sent = Client.Sent[Client.Sent.Count - 1];
        Dictionary<object, object> payload = (Dictionary<object, object>)sent.Payload;
        Dictionary<string, object> properties = (Dictionary<string, object>)payload["properties"];
        Assert.Equal("crm/events", sent.Endpoint);
        Assert.Equal("skill_upgrade", payload["type"]);
        Assert.Equal("offense", properties["skill"]);
        Assert.Equal(3, properties["level"]);
        Assert.Equal("Rocky", ((Dictionary<string, object>)payload["customer_ids"])["registered"]);

        InfinarioController.Instance.ReportPlayerAttributes("Rocky", 100, 40, 2, 3, 1, 500, true, true, false, true);
        sent = Client.Sent[Client.Sent.Count - 1];
        payload = (Dictionary<object, object>)sent.Payload;
        Assert.Equal("crm/customers", sent.Endpoint);
        Assert.Equal(40f, ((Dictionary<string, object>)payload["properties"])["money"]);
        Assert.Equal("Rocky", ((Dictionary<string, object>)payload["ids"])["registered"]);
    }
}
