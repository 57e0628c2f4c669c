// Builds a small conversation, saves it as XML, loads it back and prints its node runs and links;
// then filters and sorts a BindingList of a small record type by a filter string.
using System;
using System.ComponentModel;
using System.IO;
using EvriNor.FlowCharts;
using EvriNor.FlowCharts.Conversations;

class Person
{
    public string Name { get; set; }
    public int Age { get; set; }
}

class Program
{
    static void Main()
    {
        ConversationData conversation = new ConversationData();
        AddNode(conversation, new TalkNode(), 0, 1);
        AddNode(conversation, new TalkNode(), 1, 2, 3);
        AddNode(conversation, new PlayerResponseNode(), 2);
        AddNode(conversation, new PlayerResponseNode(), 3);

        string file = Path.Combine(Path.GetTempPath(), "example-conversation.xml");
        ConversationData.Save(conversation, file);
        ConversationData loaded = ConversationData.Load(file);
        File.Delete(file);

        foreach (NodeRun run in loaded.GenerateNodeRuns())
        {
            Console.WriteLine("Run (start: {0}): {1}", run.IsStartNode, string.Join(", ", run.Nodes));
        }
        foreach (FlowChartLink link in loaded.GetAllLinks())
        {
            Console.WriteLine(link);
        }

        LanteMex.BindingList<Person> people = new LanteMex.BindingList<Person>();
        people.Add(new Person { Name = "Ada", Age = 36 });
        people.Add(new Person { Name = "Bob", Age = 25 });
        people.Add(new Person { Name = "Cy", Age = 41 });
        people.Filter = "Age > '30'";
        people.ApplySort("Age", ListSortDirection.Descending);
        foreach (Person person in people)
        {
            Console.WriteLine("{0} {1}", person.Name, person.Age);
        }
    }

    static void AddNode(ConversationData conversation, FlowChartNode node, int id, params int[] targets)
    {
        node.NodeID = id;
        foreach (int target in targets)
        {
            node.Links.Add(new DialogueLink(id, target));
        }
        conversation.Nodes.Add(node);
    }
}
