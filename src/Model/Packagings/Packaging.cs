using System.Runtime.CompilerServices;
using ReadyShipper.Cordage.NativeDBTypes;
using ReadyShipper.Cordage.Notifications;
using ReadyShipper.Model.Buffers;

namespace ReadyShipper.Model.Packagings
{
    /// <summary>
    /// Wraps a packaging of the online service. Fields read and write through Methods, and any
    /// change asks the packaging buffer to have the packaging saved.
    /// </summary>
    public class Packaging : MappedCordageModelEntry<com.nortetor.cordage.packagings.Packaging, Packaging>
    {
        private static readonly MethodsDictionary _methods = new MethodsDictionary();

        static Packaging()
        {
            // Notification keys are the lower-first member names, e.g. "name" for Name.
            _methods.Add(p => p.Name, s => s.getName().ToNative(), (s, v) => s.setName(v.CordageValue));
            _methods.Add(p => p.Description, s => s.getDescription().ToNative(), (s, v) => s.setDescription(v.CordageValue));
            _methods.Add(p => p.PackageType, s => s.getPackageType().ToNative(), (s, v) => s.setPackageType(v.CordageValue));
            _methods.Add(p => p.Length, s => s.getLength().ToNative(), (s, v) => s.setLength(v.CordageValue));
            _methods.Add(p => p.Width, s => s.getWidth().ToNative(), (s, v) => s.setWidth(v.CordageValue));
            _methods.Add(p => p.Height, s => s.getHeight().ToNative(), (s, v) => s.setHeight(v.CordageValue));
            _methods.Add(p => p.Weight, s => s.getWeight().ToNative(), (s, v) => s.setWeight(v.CordageValue));
        }

        public Packaging()
        {
        }

        public Packaging(com.nortetor.cordage.packagings.Packaging source) : base(source)
        {
        }

        protected override string KvoPrefix => null;

        public override MethodsDictionary Methods => _methods;

        public override string Url => WrappedValue?.getUrl().safeToString();

        public com.nortetor.cordage.packagings.Packaging CordagePackaging => WrappedValue;

        /// <summary>
        /// Null when nothing is wrapped or the packaging has not been stored online yet.
        /// </summary>
        public long? ReadyCloudId => WrappedValue?.getReadyCloudId().safeLongNullableValue();

        public NativeDBString Name
        {
            get => GetCordageField<NativeDBString>();
            set
            {
                SetCordageField(value);
                OnPropertyChanged();
            }
        }

        public NativeDBString Description
        {
            get => GetCordageField<NativeDBString>();
            set
            {
                SetCordageField(value);
                OnPropertyChanged();
            }
        }

        public NativeDBString PackageType
        {
            get => GetCordageField<NativeDBString>();
            set
            {
                SetCordageField(value);
                OnPropertyChanged();
            }
        }

        public NativeDBLength Length
        {
            get => GetCordageField<NativeDBLength>();
            set
            {
                SetCordageField(value);
                OnPropertyChanged();
            }
        }

        public NativeDBLength Width
        {
            get => GetCordageField<NativeDBLength>();
            set
            {
                SetCordageField(value);
                OnPropertyChanged();
            }
        }

        public NativeDBLength Height
        {
            get => GetCordageField<NativeDBLength>();
            set
            {
                SetCordageField(value);
                OnPropertyChanged();
            }
        }

        public NativeDBWeight Weight
        {
            get => GetCordageField<NativeDBWeight>();
            set
            {
                SetCordageField(value);
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every change, whether made here or reported by the engine, is offered to the buffer,
        /// which passes it on for saving; only a dirty packaging is saved.
        /// </summary>
        public override void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            base.OnPropertyChanged(propertyName);
            PackagingBuffer.Instance.RequestUpdate(this);
        }
    }
}
