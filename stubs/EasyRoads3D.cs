// Stand-in for EasyRoads3D: only the namespace that CoinsCollecting names.
namespace EasyRoads3D { }
