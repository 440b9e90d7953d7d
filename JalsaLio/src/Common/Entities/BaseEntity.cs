/*
 * Base for bindable entities: setters raise PropertyChanging and PropertyChanged through the On...
 * methods, and validation asks the overridable GetError for each property name. IsValid and
 * GetValidationError both depend on GetError, which reports no error until a subclass overrides
 * it. The ShouldSerialize list is read by the JSON contract resolver in Session.cs to limit which
 * properties are written.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.CompilerServices;
using JalsaLio.Common.Forms;
using Newtonsoft.Json;

namespace JalsaLio.Common.Entities
{
	public class BaseEntity : INotifyPropertyChanged, INotifyPropertyChanging, IValidationEntity
	{
		#region Properties
		
		/// <summary>
		/// Null means every property is serialized; otherwise only the listed property names are
		/// written.
		/// </summary>
		[JsonIgnore]
		public System.Collections.Generic.List<string> ShouldSerialize;

		private byte[] _rowVersion;
		public byte[] RowVersion
		{
			get => _rowVersion;
			set
			{
				OnPropertyChanging(nameof(RowVersion));

				// Equals on arrays compares references, so a new array with the same bytes still
				// counts as a change; PropertyChanging fires even when the value is unchanged.
				if (Equals(RowVersion, value))
					return;

				_rowVersion = value;
				OnPropertyChanged(nameof(RowVersion));
			}
		}

		#endregion Properties

		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		public event PropertyChangingEventHandler PropertyChanging;

		#endregion Events

		#region Error impelementation

		public virtual string GetError(string propertyName)
		{
			return null;
		}

		/// <summary>
		/// The validation error of one form field; the field is the property of the same name.
		/// </summary>
		public string GetValidationError(FormField field)
		{
			return GetError(field.ToString());
		}

		#endregion

		#region Public methods

		public bool IsValid()
		{
			foreach (var propInfo in GetType().GetProperties())
			{
				// Only properties with a public setter are checked; CanWrite ensures
				// GetSetMethod(true) finds a setter.
				if (propInfo.CanWrite && propInfo.GetSetMethod(true).IsPublic && GetError(propInfo.Name) != null)
					return false;
			}
			return true;
		}

		#endregion Public methods

		protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			var propertyChangedHandler = PropertyChanged;

			if (propertyChangedHandler != null)
				propertyChangedHandler(this, new PropertyChangedEventArgs(propertyName));
		}
		
		public virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
		{
			var propertyChangingHandler = PropertyChanging;

			if (propertyChangingHandler != null)
				propertyChangingHandler(this, new PropertyChangingEventArgs(propertyName));
		}

		protected void NotifyPropertyChanged(string propertyName)
		{
			OnPropertyChanged(propertyName);
		}

		/// <summary>
		/// The enum member's name is the property's name.
		/// </summary>
		protected void NotifyPropertyChanged(Enum property)
		{
			OnPropertyChanged(property.ToString());
		}

		protected void FieldChanged(string fieldName)
		{
			OnPropertyChanged(fieldName);
		}
	}
}
