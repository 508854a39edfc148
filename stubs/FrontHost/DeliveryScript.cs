// Part of the POS terminal stand-in (see Host.cs): delivery work read from a file, for the delivery
// SMS plugin. The file's first <Settings> are the delivery settings the terminal starts with; each
// later element happens in turn: <Settings> changes the settings, <Order Number="..."> adds the order
// of that number or changes it (attributes and child elements name the properties of DeliveryData's
// classes; Event="Removed" removes it). Times may be given as "now" or "now-45" (minutes ago).
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using Brarovo.Front.Api.Data.Common;
using Brarovo.Front.Api.Data.Organization;
using FrontHost.DeliveryData;

namespace FrontHost
{
	public sealed class DeliveryScript
	{
		/// <summary>
		/// The plugin waits 3 s for related data before it reads a changed order: each change gets this long.
		/// </summary>
		private static readonly TimeSpan ChangeTime = TimeSpan.FromSeconds(4);

		private readonly Host host;
		private readonly XElement[] steps;

		/// <summary>
		/// Reads the script and gives the terminal its starting delivery settings.
		/// </summary>
		public DeliveryScript(Host host, string path)
		{
			this.host = host;
			steps = XDocument.Load(path).Root.Elements().ToArray();
			host.Operations.DeliverySettings.SmsNotificationTemplates = ReadTemplates(steps.First(e => e.Name == "Settings"));
		}

		/// <summary>
		/// Plays the changes after the starting settings, each in its time.
		/// </summary>
		public void Play()
		{
			foreach (var step in steps.SkipWhile(e => e.Name != "Settings").Skip(1))
			{
				if (step.Name == "Settings")
				{
					host.Operations.DeliverySettings = new HostDeliverySettings { SmsNotificationTemplates = ReadTemplates(step) };
					host.Notifications.DeliverySettingsChanged.Publish(host.Operations.DeliverySettings);
					continue;
				}
				var number = (int)step.Attribute("Number");
				var eventType = (EntityEventType)Enum.Parse(typeof(EntityEventType), (string)step.Attribute("Event") ?? "Updated");
				DeliveryOrder order;
				lock (host.Operations.DeliveryOrders)
				{
					order = host.Operations.DeliveryOrders.OfType<DeliveryOrder>().SingleOrDefault(o => o.Number == number);
					if (order == null)
					{
						order = new DeliveryOrder();
						host.Operations.DeliveryOrders.Add(order);
						eventType = EntityEventType.Created;
					}
					Fill(order, step);
					if (eventType == EntityEventType.Removed)
						host.Operations.DeliveryOrders.Remove(order);
				}
				host.Notifications.DeliveryOrderChanged.Publish(new EntityChangedEventArgs<Brarovo.Front.Api.Data.Brd.IDeliveryOrder>(order, eventType));
				Thread.Sleep(ChangeTime);
			}
		}

		private static DeliverySmsNotificationTemplates ReadTemplates(XElement settings)
		{
			var templates = new DeliverySmsNotificationTemplates();
			foreach (var template in settings.Elements())
				typeof(DeliverySmsNotificationTemplates).GetProperty(template.Name.LocalName).SetValue(templates, template.Value);
			return templates;
		}

		/// <summary>
		/// Sets the properties the element's attributes name, and fills those its child elements name;
		/// a list is replaced by the elements inside, each named after its class.
		/// </summary>
		private static void Fill(object target, XElement element)
		{
			foreach (var attribute in element.Attributes().Where(a => a.Name != "Event"))
			{
				var property = Property(target, attribute.Name.LocalName);
				property.SetValue(target, Parse(attribute.Value, property.PropertyType));
			}
			foreach (var child in element.Elements())
			{
				var property = Property(target, child.Name.LocalName);
				var value = property.GetValue(target) ?? Activator.CreateInstance(property.PropertyType);
				if (value is IList list)
				{
					list.Clear();
					foreach (var itemElement in child.Elements())
					{
						var item = Activator.CreateInstance(typeof(Entity).Assembly.GetType(typeof(Entity).Namespace + "." + itemElement.Name.LocalName, true));
						Fill(item, itemElement);
						list.Add(item);
					}
				}
				else
				{
					Fill(value, child);
				}
				property.SetValue(target, value);
			}
		}

		private static System.Reflection.PropertyInfo Property(object target, string name)
		{
			return target.GetType().GetProperty(name) ?? throw new FormatException(target.GetType().Name + " has no " + name + ".");
		}

		private static object Parse(string text, Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			if (type == typeof(DateTime) && text.StartsWith("now"))
				return DateTime.Now.AddMinutes(text.Length > 3 ? double.Parse(text.Substring(3), CultureInfo.InvariantCulture) : 0);
			if (type.IsEnum)
				return Enum.Parse(type, text);
			if (type == typeof(Guid))
				return Guid.Parse(text);
			if (type == typeof(TimeSpan))
				return TimeSpan.Parse(text, CultureInfo.InvariantCulture);
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		}
	}
}
