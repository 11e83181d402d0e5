/*
 * Defines three model types whose equality rests on a single property each: a Setting on its Type,
 * a Language on its Name and a Recommendation on its Type. Each typed Equals compares the two
 * objects' hash codes, and GetHashCode returns that property's hash, so instances whose property
 * hashes match count as the same key in sets and dictionaries.
 */
using System;

namespace valtefen.atlas.android15.phone
{
    public class Setting : IEquatable<Setting>
    {
        public SettingType Type { get; set; }

        public bool Equals(Setting other)
        {
            return other != null && GetHashCode() == other.GetHashCode();
        }

        public override int GetHashCode()
        {
            return Type.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            // Any argument that is not a Setting becomes null through the as cast, so the typed
            // Equals returns false.
            return Equals(obj as Setting);
        }
    }

    public class Language : IEquatable<Language>
    {
        public Language()
        {
        }

        public global::Augenatlas.lib.Model.LanguageName Name { get; set; }

        public bool Equals(Language other)
        {
            return other != null && GetHashCode() == other.GetHashCode();
        }

        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Language);
        }
    }

    public class Recommendation : IEquatable<Recommendation>
    {
        AtlasService.ARecommendation _recommendation;
        public Recommendation(AtlasService.ARecommendation recommendation, RecommendType type)
        {
            ARecommendation = recommendation;
            Type = type;
        }

        public AtlasService.ARecommendation ARecommendation 
        { 
            get{return _recommendation;}
            set{ _recommendation = value;}
        }
        public RecommendType Type { get; set; }

        public bool Equals(Recommendation other)
        {
            return other != null && GetHashCode() == other.GetHashCode();
        }

        public override int GetHashCode()
        {
            // The wrapped ARecommendation plays no part, so two recommendations with the same Type
            // are equal even when they hold different ARecommendation objects.
            return Type.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Recommendation);
        }
    }
}
