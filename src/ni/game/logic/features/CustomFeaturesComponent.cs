/*
 * unSerialize turns the data into an Actor with a filled feature map and keeps the raw "features"
 * object. serialize writes back only that kept object, so changes made to the Actor afterwards are
 * not written. Reset clears both.
 */
using Game.Units;
using ni.serialization;
using ni.utils.str;

namespace ni.game.logic.features
{
    // the features an entity of the level has, from its "features": whether it blocks spots, the work it takes
    // ("work": its actors of each role) and its production ("itemProduction", "autoproduction")
    public class CustomFeaturesComponent : D.ComponentBase
    {
        private static readonly Str workKey = Str.create("work");

        public Actor features;
        private JsonSerializer mySource;

        public override void unSerialize(JsonSerializer serializer)
        {
            features = new Actor(serializer.getStr("role"));
            mySource = serializer.getObject("features");
            // Without "features" the Actor keeps only its role, and mySource stays null, so
            // serialize writes nothing.
            if (mySource == null)
            {
                return;
            }
            features.spotBlocker = mySource.getBool("spotBlocker");
            var work = mySource.getObject(workKey.String);
            if (work != null)
            {
                // A missing "workTime" gives 0.
                var feature = new ActorWorkFeature { id = workKey, workTime = work.getInt("workTime", 0) };
                var actors = work.getArray("actors");
                // Each actor entry sets only its sequence, finish sequence and dot; the other
                // ActorData fields keep their defaults, such as myOrientationCamera at -1.
                for (var i = 0; i < actors.size(); i++)
                {
                    var actor = actors.getItem(i);
                    feature.addActor(actor.getStr("role"), new ActorData
                    {
                        myActorSequence = actor.getStr("sequence"),
                        myActorSequenceOnFinish = actor.getStr("sequenceOnFinish"),
                        myInteractionDot = actor.getStr("dot")
                    });
                }
                features.features.put(workKey, feature);
            }
            // Only presence is checked: the production object's contents are not read, and the
            // feature gets no actions.
            foreach (var production in new[] { SystemStrings.str_itemProduction, SystemStrings.str_autoproduction })
            {
                if (mySource.getObject(production.String) != null)
                {
                    features.features.put(production, new FeatureBase { id = production });
                }
            }
        }

        public override void serialize(JsonSerializer serializer)
        {
            if (mySource != null)
            {
                serializer.add("features", mySource);
            }
        }

        public override void Reset()
        {
            features = null;
            mySource = null;
        }

        public static readonly int type = Game.Systems.TypeRegistry.Register(typeof(CustomFeaturesComponent)).GetId();
    }
}
